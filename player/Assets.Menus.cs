// The menu screens' atlases. Each has one blank sprite size, small enough that no two buttons of its screen
// cover each other (rows of config buttons stand 32 apart, level-up icons 74 left of their weapon plate).
namespace GamePlayer
{
	public static partial class Assets
	{
		static partial void AddMenuAssets()
		{
			Table["material/status_atlas"] = () => Atlas("status_atlas", 24, 24);
			Table["material/config_atlas"] = () => Atlas("config_atlas", 100, 30);
			Table["material/tutorial_atlas"] = () => Atlas("tutorial_atlas", 80, 40);
			Table["material/credit_atlas"] = () => Atlas("credit_atlas", 200, 50);
			Table["material/event_atlas"] = () => Atlas("event_atlas", 90, 60);
			Table["material/equipment_atlas"] = () => Atlas("equipment_atlas", 70, 60);
		}
	}
}
