// The Player's prefabs and textures for the scenes no route reaches: the multiplayer game's HUD atlas, its
// controller textures, the start flash and the ships' shots.
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Assets
	{
		static partial void AddOtherAssets()
		{
			// The play scene's HUD uses the same atlas; its table entry, where there is one, stays.
			if (!Table.ContainsKey("material/gameinfo_atlas")) Table.Add("material/gameinfo_atlas", () => Atlas("gameinfo_atlas", 80, 80));
			foreach (string t in new[] { "ThumbStickPad", "infomation/pause_button", "infomation/button_f", "infomation/button_c" })
			{
				string name = t.Substring(t.LastIndexOf('/') + 1);
				Table.Add(t, () => Asset<Texture2D>(name));
			}
		}

		/// <summary>MultiPlayScene's playStartPrefab: the start flash, gone after a second.</summary>
		public static GameObject MpPlayStart()
		{
			return Host.BuildAsset(() =>
			{
				GameObject go = Obj("PlayStart");
				Add<EffectTimeLimit>(go).timeLimit = 1;
				return go;
			});
		}

		/// <summary>The multiplayer ships' shots (Valcan, ChargeShot): a bullet that flies on its Rigidbody and goes
		/// off screen (nothing in this game for it to hit, so no collider).</summary>
		public static GameObject MpShot<T>(string name) where T : AttackBase
		{
			return Host.BuildAsset(() =>
			{
				GameObject go = Obj(name);
				Add<Rigidbody>(go);
				Add<MeshRenderer>(go).sharedMaterial = Asset<Material>(name);
				Add<T>(go);
				return go;
			});
		}

		/// <summary>The glow that pulses on a ship while its charge gun is on.</summary>
		public static GameObject MpChargeEffect()
		{
			return Host.BuildAsset(() =>
			{
				GameObject go = Obj("ChargeEffect");
				Add<EffectCharge>(go).scaleSpeed = 0.95f;
				return go;
			});
		}
	}
}
