/*
 * Plays the main stage through the Run harness, with real taps, drags and waits, and checks the
 * ship, the enemies, the HUD, the continue flow, the pause menu and the stage tables. Hud reads
 * the score or EXP number back from its digit sprites. Drag steers the ship toward a target while
 * the finger stays down, and Until steps single frames until a condition holds. Each test starts
 * from Fresh.Run, so no state carries over between tests. WeaponTests reuses Until.
 */
using System.Linq;
using System.Reflection;
using GamePlayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlayTests
	{
		/// <summary>A seven-digit HUD number (score_spr0-6, exp_spr0-6) as the screen shows it.</summary>
		static int Hud(string digits)
		{
			// Each digit sprite's Sprite value, after its first four characters, is taken as one
			// digit, in the order 0 to 6. The seven digits are joined and parsed, so leading zeros
			// drop: for example 0000150 gives 150.
			return int.Parse(string.Concat(Enumerable.Range(0, 7).Select(i => Session.VisibleSprites().First(s => s.Name == digits + i).Sprite.Substring(4))));
		}

		static Transform Ship { get { return GameObject.Find("Player").transform; } }

		/// <summary>Drags the finger (already down) by the screen distance from the ship to the target, one move a frame.</summary>
		static Vector3 Drag(Run r, Vector3 finger, Vector3 target)
		{
			Camera cam = Camera.main;
			// The ship follows the finger by the same screen offset, so adding the ship-to-target
			// offset to the finger sends the ship to the target. If the target is the ship's own
			// position, the offset is zero and the finger stays still. Callers must keep the
			// returned finger for the next call.
			finger += cam.WorldToScreenPoint(target) - cam.WorldToScreenPoint(Ship.position);
			r.Do("move " + (int)finger.x + " " + (int)finger.y);
			return finger;
		}

		internal static void Until(Run r, System.Func<bool> done, int frames)
		{
			// The condition is checked before each frame, so no frame passes if it already holds.
			// The final assert makes the test fail if the frame limit runs out first.
			for (int i = 0; i < frames && !done(); i++) r.Do("wait 1");
			Assert.True(done());
		}

		[Fact]
		public void TheStageTelopEndsThenPlayBeginsAndDraggingMovesTheShipInsideTheScreen()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					r.Do("wait 60");
					Assert.Contains(Session.VisibleSprites(), s => s.Sprite == "stage_num_stage");
					Assert.NotNull(GameObject.Find("PlayStartSequence(Clone)"));
					r.Do("wait 200");
					Assert.DoesNotContain(Session.VisibleSprites(), s => s.Sprite == "stage_num_stage");
					Assert.Null(GameObject.Find("PlayStartSequence(Clone)"));

					r.Do("down 320 200", "move 320 300", "move 420 300");
					// The ship starts at (0,0,6) and moves by the world distance between the down
					// and last move points, both measured at camera depth 40.
					Assert.Equal(new Vector3(0, 0, 6) + (Camera.main.ScreenToWorldPoint(new Vector3(420, 300, 40)) - Camera.main.ScreenToWorldPoint(new Vector3(320, 200, 40))), Ship.position);
					// The screen print shows the lead ship moved as the finger did, from 320,189.
					r.Do("screen");
					Assert.Contains("  object 0 [myship_01] at 420,289", r.Printed.Last().Split('\n'));
					// Moving far past the edges tests the clamp: x stops 1.4 short of the right
					// edge and z stops at the bottom edge.
					r.Do("move 2000 -2000", "move 2000 -2000");
					Assert.Equal(MyMath.GetScreenRightOfWorld() - 1.4f, Ship.position.x, 3);
					Assert.Equal(MyMath.GetScreenBottomOfWorld(), Ship.position.z, 3);
				}
			});
		}

		[Fact]
		public void TheMainShotKillsTheStageFormationsAndScoreAndExpRiseInTheHud()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					GameManager.DebugSetPlayerMuteki(true);
					r.Do("wait 120");
					Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Attack"));
					Assert.Contains(GameObject.FindGameObjectsWithTag("Enemy"), e => e.name == "SHUTTLE(Clone)");
					r.Do("screen");
					Assert.Contains("  object SHUTTLE(Clone) [SHUTTLE] at ", r.Printed.Last());
					Assert.Contains("  object Valcan(Clone) [Valcan] at ", r.Printed.Last());
					Until(r, () => Hud("score_spr") > 0, 300);
					Until(r, () => GameObject.FindGameObjectsWithTag("AttackEnemy").Length > 0, 600);
					r.Do("screen");
					Assert.Contains("  object " + GameObject.FindGameObjectsWithTag("AttackEnemy")[0].name + " [", r.Printed.Last());

					// Under the mid-boss of the fifth row until it falls: mid-bosses give EXP.
					Until(r, () => GameObject.Find("middle_boss_01(Clone)") != null, 1200);
					Assert.Equal(5, GameManager.GetEnemyTableNumber());
					Vector3 finger = new Vector3(320, 200, 0);
					r.Do("down 320 200");
					// Each frame, the ship is dragged under the mid-boss's x at z 30. Once the
					// boss object is gone, the ship is held in place. The loop ends when any EXP
					// shows, at most 1200 frames later.
					for (int i = 0; i < 1200 && Hud("exp_spr") == 0; i++)
					{
						GameObject boss = GameObject.Find("middle_boss_01(Clone)");
						finger = Drag(r, finger, boss == null ? Ship.position : new Vector3(boss.transform.position.x, 0, 30));
					}
					Assert.Equal(3, Hud("exp_spr"));
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void AHitCostsAShipThenItBlinksAndIsInvulnerableForAWhile()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					GameObject ship = GameObject.Find("Player/0");
					Until(r, () => GameManager.GetPlayerLife(0) < 5, 1200);
					Assert.Equal(4, GameManager.GetPlayerLife(0));
					r.Do("wait 1");
					// Gauge width scales with the life out of 5 over 127 pixels, so 4 lives gives
					// 127 * 4 / 5 = 101.6.
					Assert.Equal(127 * 4 / 5f, Session.VisibleSprites().First(s => s.Name == "gauge_b_spr").Width, 3);
					// While the ship blinks, it sits on the Water layer instead of Player, and its
					// renderer is expected to flip every frame.
					Assert.Equal(LayerMask.NameToLayer("Water"), ship.layer);
					bool shown = ship.GetComponent<Renderer>().enabled;
					r.Do("wait 1");
					Assert.NotEqual(shown, ship.GetComponent<Renderer>().enabled);
					r.Do("wait 60");
					Assert.Equal(LayerMask.NameToLayer("Player"), ship.layer);
					Assert.True(ship.GetComponent<Renderer>().enabled);
				}
			});
		}

		[Fact]
		public void APickedItemBoxItemRevivesALostShip()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					// On Very Easy a box comes every 6 s until the colony stops.
					GameManager.SetGameLevel(0);
					GameManager.DebugSetPlayerMuteki(true);
					Until(r, () => GameObject.FindObjectOfType<ItemBox>() != null, 1800);
					// The first box that holds a lost ship's revive item (types 0-2, the ship's number).
					GameObject item = null;
					// Only enabled items count. The item's type, 0 to 2, is taken as the index of
					// the ship it revives.
					Until(r, () => (item = GameObject.FindGameObjectsWithTag("Item").FirstOrDefault(i => i.GetComponent<Item>().enabled && i.GetComponent<Item>().itemType < 3)) != null, 1800);
					int ship = item.GetComponent<Item>().itemType;
					Assert.Equal(0, GameManager.GetPlayerLife(ship));
					Vector3 finger = new Vector3(320, 200, 0);
					r.Do("down 320 200");
					// Unity's overloaded null check turns true once the item object is destroyed
					// by the pickup. That ends the drag, and 300 frames is the limit.
					for (int i = 0; i < 300 && item != null; i++) finger = Drag(r, finger, item.transform.position);
					Assert.True(item == null);
					r.Do("wait 1");
					Assert.Equal(5, GameManager.GetPlayerLife(ship));
					// The gauge names are listed in ship order 0, 1, 2, so the revived ship's
					// gauge is found by its index.
					Assert.Equal(127, Session.VisibleSprites().First(s => s.Name == new[] { "gauge_b_spr", "gauge_r_spr", "gauge_g_spr" }[ship]).Width, 3);
				}
			});
		}

		[Fact]
		public void AllShipsLostOffersContinueYesWithExpContinuesNoEndsInGameOverAndTitle()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					// The scene is loaded again after EXP is set, so the play scene starts with
					// 150 EXP.
					PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.EXP, 150);
					Host.LoadScene("play");
					GameManager.SetPlayerLife(0, 1);
					Until(r, () => GameManager.IsPlayerDeath(), 1500);
					r.Do("wait 200").TapOn("message_window4").Do("wait 10");
					Assert.Equal(5, GameManager.GetPlayerLife(0));
					Assert.Equal(0, Hud("score_spr"));
					// Continuing costs 100 EXP, 150 - 100 = 50, and resets the score to 0.
					Assert.Equal(50, Hud("exp_spr"));
				}
			});
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					GameManager.SetPlayerLife(0, 1);
					Until(r, () => GameManager.IsPlayerDeath(), 1500);
					r.Do("wait 150").TapOn("message_window5").Do("wait 10");
					Assert.Contains(Session.VisibleSprites(), s => s.Sprite == "telop_gameover");
					r.Do("wait 400").TapOn("message_window[4]").Do("wait 130").TapOn("button_spr4").Do("wait 60");
					// Exactly two scene lines, play then title, so answering no leads to game over
					// and then to the title without any other scene in between.
					Assert.Equal(new[] { "scene: play", "scene: title" }, r.Printed.Where(l => l.StartsWith("scene:")));
				}
			});
		}

		[Fact]
		public void ThePauseButtonAndTheBackgroundOpenThePauseMenuWhoseEntriesDoWhatTheySay()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					r.Do("wait 300").TapOn("button_pause_spr");
					Assert.Equal(0, Time.timeScale);
					Assert.Equal(3, Session.VisibleSprites().Count(s => s.Name.StartsWith("pause_")));
					r.TapOn("pause_resume_spr").Do("wait 1");
					Assert.Equal(1, Time.timeScale);
					Assert.DoesNotContain(Session.VisibleSprites(), s => s.Name.StartsWith("pause_"));

					r.Do("background", "wait 1");
					Assert.Equal(0, Time.timeScale);
					r.TapOn("pause_restart_spr").Do("wait 60");
					// Restart reloads play, which gives a second "scene: play" line.
					Assert.Equal(2, r.Printed.Count(l => l == "scene: play"));
					r.Do("wait 300").TapOn("button_pause_spr").Do("wait 12").TapOn("pause_title_spr").Do("wait 60");
					Assert.Equal("title", Host.ActiveSceneName);
					// Leaving for the title through the pause menu must bring timeScale back from
					// 0 to 1.
					Assert.Equal(1, Time.timeScale);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void ATrainFollowsItsUnseenLeaderPastTheShipsShotsAndLeavesSoTheStageGoesOn()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					// Stage 5 opens with EnemyGroup16: two lines that tread the goast's path, the ship firing in the middle.
					GameManager.SetGameLevel(0);
					GameManager.DebugSetStageNumber(5);
					Host.LoadScene("play");
					GameManager.DebugSetPlayerMuteki(true);
					Until(r, () => GameObject.Find("goast(Clone)") != null, 300);
					// The test passes when the enemy table moves on to row 2, which means the
					// opening train has left.
					Until(r, () => GameManager.GetEnemyTableNumber() == 2, 3600);
				}
			});
		}

		[Fact]
		public void EachStageEndsWithItsBossAndTheStagesUseEveryFormation()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					// enemyTable is private, so it is read by reflection after each stage's scene
					// load.
					FieldInfo table = typeof(EnemyGenerator).GetField("enemyTable", BindingFlags.Instance | BindingFlags.NonPublic);
					bool[] used = new bool[30];
					for (int stage = 1; stage <= 11; stage++)
					{
						GameManager.DebugSetStageNumber(stage);
						Host.LoadScene("play");
						int[][] rows = (int[][])table.GetValue(GameManager.GetEnemyGenerator());
						// A row whose second entry is negative names no formation. Any other row
						// marks that formation as used by some stage.
						foreach (int[] row in rows.Where(row => row[1] >= 0)) used[row[1]] = true;
						int boss = GameManager.GetBossType() - (int)ENEMY_TYPE.BOSS_WHOLE;
						// The second-to-last row holds the stage boss, 17 plus the boss's offset
						// from BOSS_WHOLE: for example BOSS_WHOLE + 2 gives 19. The last row holds
						// -1 to end the table.
						Assert.Equal(17 + boss, rows[rows.Length - 2][0]);
						Assert.InRange(rows[rows.Length - 2][1], EnemyGenerator.GROUP_BOSS, EnemyGenerator.GROUP_BOSS + 7);
						Assert.Equal(-1, rows[rows.Length - 1][0]);
						// Stage 8: EnemyParameter takes row n's boss to be the boss of stage n + 1.
						if (stage == 8) Assert.Equal(Enumerable.Range(17, 8), rows.Take(8).Select(row => row[0]));
					}
					Assert.All(used, Assert.True);
					// EnemyGroup15/16 index a ten-entry speed table with their type.
					Assert.All(new[] { 15, 16 }, g => Assert.InRange(EnemyGenerator.TYPE_TABLE[g], 0, 9));
					// The mid-boss and boss formations hand EnemyParam.TYPE values to Enemy as moves.
					Assert.All(new[] { "BOSS_01", "BOSS_02", "BOSS_03", "BOSS_04", "BOSS_05", "BOSS_06", "BOSS_07", "GOAST" },
						n => Assert.True((int)System.Enum.Parse(typeof(EnemyParam.TYPE), n) < (int)Enemy.MOVE_PATTERN.MAX));
				}
			});
		}
	}
}
