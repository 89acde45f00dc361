// The stage flow's prefabs: the boss death sequence (the enemy generator starts it when a stage's last
// boss is gone), the boss escape, and the mothership the ships fly into before the result.
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Assets
	{
		static partial void AddFlowAssets()
		{
			// Named as Play looks for it: no pause opens while a boss explodes.
			Table["play/BossDeathEffect"] = () => Script<EffectBossDeath>("EffectBossBakuhatu");
			Table["Prefab/BossEscape"] = () => Script<EffectBossEscape>("BossEscape");
			// Above the top of the screen, so it flies in to its dock (z = 10).
			Table["Prefab/result_mothership_01"] = () =>
			{
				GameObject go = Obj("result_mothership_01", (Transform)null, -6, -1, 50);
				Add<MeshRenderer>(go).sharedMaterial = Asset<Material>("result_mothership_01");
				return go;
			};
		}
	}
}
