// The event scene: the play scene built with EventMission, the Player carrying EventPlayerController and the
// object "EventEnemyGenerator" carrying EventEnemyGenerator.
namespace GamePlayer
{
	public static partial class Scenes
	{
		static partial void AddEventScenes()
		{
			Table["event"] = () => PlayScene(typeof(EventMission), typeof(EventPlayerController), typeof(EventEnemyGenerator));
		}
	}
}
