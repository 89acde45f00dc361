using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GamePlayer;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuTests;
using static Game.Tests.PlayTests;

namespace Game.Tests
{
	public class FlowTests
	{
		[Fact]
		public void EachMidBossKindAppearsOnItsStageAndFiresItsOwnShots()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					GameManager.DebugSetPlayerMuteki(true);
					// Stages 1-3 bring mid-bosses 01-03: a ring of six, a homing shot, the enemy shot.
					string[] shots = { "EnemyAttackRing(Clone)", "EnemyAttackGuideShot(Clone)", "EnemyAttack(Clone)" };
					for (int stage = 1; stage <= 3; stage++)
					{
						GameManager.DebugSetStageNumber(stage);
						Host.LoadScene("play");
						GameObject boss = null;
						Until(r, () => (boss = GameObject.Find("middle_boss_0" + stage + "(Clone)")) != null, 3000);
						string shot = shots[stage - 1];
						Until(r, () => boss == null || GameObject.FindGameObjectsWithTag("AttackEnemy").Any(s => s.name == shot && (s.transform.position - boss.transform.position).magnitude < 1), 1200);
						Assert.True(boss != null);
					}
					// The last kind's volleys go up, sideways and down in turn.
					GameObject third = GameObject.Find("middle_boss_03(Clone)");
					Until(r, () => third == null || GameObject.FindGameObjectsWithTag("AttackEnemy").Any(s => s.name == "EnemyAttack(Clone)" && s.GetComponent<Rigidbody>().velocity.z > 0.9f * s.GetComponent<Rigidbody>().velocity.magnitude), 1200);
					Assert.True(third != null);
					Assert.Empty(Host.Errors);
				}
			});
		}

		/// <summary>The seven-digit number of the result screen's sprites name0-6.</summary>
		static int Number(string name) { return int.Parse(Shown(name, "score_")); }

		[Fact]
		public void AKilledBossRunsTheDeathSequenceThenTheResultCountsUpSavesUploadsAndNextStageGoesOn()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					// Through the stage to its boss, which is then hit as the ship's shots would until it dies.
					GameManager.DebugSetPlayerMuteki(true);
					Until(r, () => GameObject.Find("BossAppearSequence(Clone)") != null, 6000);
					Until(r, () => GameObject.Find("BossAppearSequence(Clone)") == null, 1200);
					Until(r, () =>
					{
						GameObject boss = GameManager.GetBossObject();
						if (boss != null) BossTests.Hit(boss.transform);
						return GameObject.Find("EffectBossBakuhatu(Clone)") != null;
					}, 3000);
					Assert.True(GameManager.GetBossObject().GetComponent<Enemy>().IsDeath());
					// The server is slow to answer (another client holds its one line): the result screen doesn't wait for it.
					using (TcpClient slow = new TcpClient("127.0.0.1", r.S.Web.Port))
					{
						Stopwatch watch = Stopwatch.StartNew();
						Until(r, () => GameObject.Find("Result(Clone)") != null, 2400);
						r.Do("wait 10");
						Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30));
						Assert.Empty(r.S.Web.ScoreList);
					}
					Assert.Equal(new Vector3(-6, -1, 10), GameObject.Find("result_mothership_01(Clone)").transform.position);
					int total = GameManager.GetTotalScore();
					Assert.True(SpinWait.SpinUntil(() => r.S.Web.ScoreList.Length > 0, 30000));
					Assert.Equal(new[] { total }, r.S.Web.ScoreList.Select(s => s.Value));
					Assert.True(r.Saw("web: POST http://games.example/api/ScoreRegister/"));

					r.Do("wait 300");
					Assert.Equal(GameManager.GetScore(), Number("score_spr"));
					Assert.Equal(GameManager.GetExp(), Number("exp_spr"));
					Assert.Equal(GameManager.GetPlayerLife(0) * 100, Number("bonus_spr"));
					Assert.Equal(total, Number("total_spr"));
					Assert.Equal("mess_weapon_5", SpriteOf("dialog_parts_spr[3]"));
					Assert.Equal(total, Saved(r.Data, PlayerData.DATA_KEY.STATUS_2_HISCORE));
					Assert.Equal(GameManager.GetExp(), Saved(r.Data, PlayerData.DATA_KEY.TOTAL_EXP));
					Assert.Equal(1, Saved(r.Data, PlayerData.DATA_KEY.STATUS_2_TIMES));
					Assert.Equal(1, Saved(r.Data, PlayerData.DATA_KEY.STATUS_2_HOURS));
					Assert.Equal(1 << 5, Saved(r.Data, PlayerData.DATA_KEY.WEAPON_GET));

					r.TapOn("message_window[4]").Do("wait 70").TapOn("button_spr4").Do("wait 60").TapOn("plane_weapon_0").Do("wait 200");
					Assert.Equal(2, r.Printed.Count(l => l == "scene: play"));
					Assert.Equal(2, GameManager.GetStageNumber());
				}
			});
		}

		[Fact]
		public void WhenTheBossTimerRunsOutTheBossEscapesAndTheResultCountsItAsAClear()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					GameManager.DebugSetPlayerMuteki(true);
					Until(r, () => GameObject.Find("BossAppearSequence(Clone)") != null, 6000);
					Until(r, () => GameObject.Find("BossAppearSequence(Clone)") == null, 1200);
					// Out of the boss's way, with one second left on its timer.
					r.Do("down 320 200", "move 0 200", "move 0 200");
					typeof(GameManager).GetField("enemyBossAppearTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1f);
					Until(r, () => GameObject.Find("BossEscape(Clone)") != null, 70);
					Assert.True(GameManager.GetBossTimer() < 0);
					Assert.False(GameManager.GetBossObject().GetComponent<Enemy>().IsDeath());
					Until(r, () => GameObject.Find("Result(Clone)") != null, 2400);
					r.Do("up", "wait 300");
					Assert.Equal("plate_clear", SpriteOf("plate_spr1"));
					Assert.Equal("button_nextstage", SpriteOf("button_spr4"));
				}
			});
		}

		/// <summary>A cleared stage's result (as EffectBossDeath ends it, unless the stage was played out), up to the equip menu that Next stage opens; its total.</summary>
		static int ClearToEquip(Run r, bool played = false)
		{
			r.Do("wait 300");
			if (!played) GameManager.Result(true);
			r.Do("wait 400");
			int total = Number("total_spr");
			if (SpriteOf("message_window[4]") != null) r.TapOn("message_window[4]").Do("wait 70");
			r.TapOn("button_spr4").Do("wait 60");
			return total;
		}

		[Fact]
		public void PastStageEightTheOpenExtraStageComesThenTheNextLoopAndStatusShowsTheNewHighScore()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					// Enough total EXP for stage 9 alone.
					PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.TOTAL_EXP, 2501);
					// On Very Easy, where a box is due every 6 s.
					GameManager.SetGameLevel(0);
					GameManager.DebugSetStageNumber(8);
					Host.LoadScene("play");
					GameManager.DebugSetPlayerMuteki(true);
					// Stage 8 played out, every enemy on screen hit as the ship's shots would: after the boss rush the
					// last boss enters at once (the colony has stopped and no items are left), and its death scrolls
					// the colony off and brings the result.
					System.Func<bool> hitAll = () =>
					{
						foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
							if (e.transform.position.z < MyMath.GetScreenTopOfWorld()) BossTests.Hit(e.transform);
						return false;
					};
					Until(r, () => hitAll() || GameObject.Find("BossAppearSequence(Clone)") != null, 6000);
					Until(r, () => GameObject.Find("BossAppearSequence(Clone)") == null, 1200);
					Until(r, () => hitAll() || GameObject.Find("Result(Clone)") != null, 3000);
					Assert.Null(GameObject.Find("Colony "));
					Assert.Empty(Host.Errors);
					int best = ClearToEquip(r, true);
					r.TapOn("plane_weapon_0").Do("wait 200");
					Assert.Equal(9, GameManager.GetStageNumber());
					Assert.Equal(1, GameManager.GetLoopCount());

					best = System.Math.Max(best, ClearToEquip(r));
					Assert.Equal(1, GameManager.GetStageNumber());
					Assert.Equal(2, GameManager.GetLoopCount());
					r.TapOn("button_back_spr").Do("wait 10").TapOn("button_yesno_spr_yes").Do("wait 100");
					Assert.Equal("title", Host.ActiveSceneName);
					while (SpriteOf("message_window[4]") != null) r.TapOn("message_window[4]").Do("wait 40");
					r.TapOn("button[1]").Do("wait 60");
					Assert.Equal(best.ToString("0000000"), Shown("high_score_spr", "num_"));
				}
			});
		}
	}
}
