using System.Linq;
using System.Reflection;
using GamePlayer;
using UnityEngine;
using Xunit;
using static Game.Tests.PlayTests;

namespace Game.Tests
{
	public class BossTests
	{
		static bool Dead(GameObject boss)
		{
			return (bool)typeof(Enemy).GetField("isDeath", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(boss.GetComponent<Enemy>());
		}

		/// <summary>Hits every enemy collider under the object as a player shot does.</summary>
		internal static void Hit(Transform t)
		{
			foreach (Collider c in t.GetComponentsInChildren<Collider>())
				if (c.gameObject.tag == "Enemy") c.gameObject.SendMessage("AddDamage", 20f);
		}

		/// <summary>
		/// Stage N from its boss row: the warning telop with the boss hidden, the camera's boss clip, then the boss
		/// fights. The script's steps: "+Shot" waits for that enemy shot, a part name hits that part until it
		/// breaks. Last every part and the body are hit: the body takes no harm until no part is left, then dies.
		/// </summary>
		static void Fight(string script)
		{
			string[] steps = script.Split(' ');
			using (Run r = new Run("play"))
			{
				GameManager.DebugSetStageNumber(int.Parse(steps[0]));
				// The on-screen buttons are hidden in config.
				PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.CONFIG_PARAM, 5);
				Host.LoadScene("play");
				GameManager.DebugSetPlayerMuteki(true);
				EnemyGenerator gen = GameManager.GetEnemyGenerator();
				FieldInfo max = typeof(EnemyGenerator).GetField("tableMax", BindingFlags.Instance | BindingFlags.NonPublic);
				typeof(EnemyGenerator).GetField("tableNumber", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gen, (int)max.GetValue(gen) - 2);

				Until(r, () => Session.VisibleSprites().Any(s => s.Sprite == "telop_warning_0"), 300);
				GameObject boss = GameManager.GetBossObject();
				Assert.Equal("boss_st" + steps[0] + "(Clone)", boss.name);
				Assert.False(boss.activeSelf);
				Until(r, () => Camera.main.GetComponent<Animation>().IsPlaying("Boss_camera"), 600);
				Until(r, () => GameObject.Find("BossAppearSequence(Clone)") == null, 600);
				Assert.True(boss.activeSelf);
				// The HUD shown again after the warning keeps them hidden.
				Assert.DoesNotContain(Session.VisibleSprites(), s => s.Name.StartsWith("button_"));

				foreach (string step in steps.Skip(1))
				{
					if (step[0] == '+') Until(r, () => GameObject.FindGameObjectsWithTag("AttackEnemy").Any(s => s.name == step.Substring(1) + "(Clone)"), 1800);
					else for (int i = 0; i < 1800 && boss.transform.Find("core/" + step) != null; i++) { Hit(boss.transform.Find("core/" + step)); r.Do("wait 1"); }
				}
				for (int i = 0; i < 3000 && !Dead(boss); i++)
				{
					Hit(boss.transform);
					r.Do("wait 1");
				}
				Assert.True(Dead(boss));
				Assert.Empty(boss.GetComponentsInChildren<EnemyBossChildLifeController>());
				Until(r, () => boss == null, 600);
				Assert.Empty(Host.Errors);
			}
		}

		[Theory]
		[InlineData("1 +EnemyAttack")]
		[InlineData("2 +EnemyAttackLaser +EnemyAttack")]
		[InlineData("3 +EnemyAttackRing +EnemyAttackCharge +EnemyAttackGuideShot +EnemyAttack")]
		[InlineData("4 +EnemyAttackLaser +EnemyAttackGuideShot +EnemyAttackCharge")]
		[InlineData("5 +EnemyAttackLaser +EnemyShotGun")]
		[InlineData("6 +EnemyAttack +EnemyAttackGuideShot")]
		[InlineData("7 +EnemyAttackCharge +EnemyAttack front1 +EnemyAttackLaser")]
		[InlineData("8 +EnemyShotGun +EnemyAttackCharge front/front_left front/front_right +EnemyAttackLaser_boss8 +EnemyAttackRing")]
		public void EachBossEntersFiresItsWeaponsAndDiesPartByPart(string fight)
		{
			Fresh.Run(f => Fight(f), fight);
		}
	}
}
