/*
 * Event tests that go from the title screen into one event, check how that event starts (ship
 * lives, weapon, HUD timer, which guns exist), then let it run until it hands back to event
 * select. Start writes the saved values through PlayerData before tapping into event select, then
 * Pick scrolls to the trophy, taps it and waits for the first formation of the event's table. Ends
 * waits for the scene change, reads the clear bit from PlayerData.dat on disk and checks that the
 * trophy sprite matches it. Each test runs inside Fresh.Run, so every event starts from an empty
 * data folder.
 */
using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventTests
	{
		/// <summary>From the title, with the values saved that open every event, to event select and the event.</summary>
		static Run Start(int plate, int level)
		{
			Run r = new Run();
			r.Do("wait 60");
			PlayerData data = PlayerData.GetInstance();
			// Values go straight into PlayerData after the title has had 60 frames and before
			// event select is opened, so event select reads them when it builds its plates.
			foreach (int key in new[] { 31, 32, 33, 64, 65 }) data.Set(key, 2);
			data.Set(63, 0x1ff);
			r.TapOn("button[3]").Do("wait 60");
			Pick(r, plate, level);
			return r;
		}

		/// <summary>
		/// In event select, the plate's trophy of that level (scrolled to): the event scene, then the READY telop,
		/// until the first formation of the event's table is there.
		/// </summary>
		static void Pick(Run r, int plate, int level)
		{
			// Trophies are named by plate times ten plus level; plate 9 at level 2 gives
			// button_trophy_92.
			string trophy = "button_trophy_" + (plate * 10 + level);
			// At most 12 drags, each 150 pixels down from y 300 to 450, stopping as soon as the
			// trophy is visible; a trophy that never shows is left for TapOn to fail on.
			for (int i = 0; i < 12 && !Session.VisibleSprites().Any(s => s.Name == trophy); i++) r.Do("down 320 300", "move 320 320", "move 320 450", "up");
			r.TapOn(trophy).Do("wait 60");
			Assert.Equal("event", Host.ActiveSceneName);
			Assert.Equal(level, GameManager.GetGameLevel());
			// The first entry of the event's enemy table is an index into TYPE_TABLE, which picks
			// a prefab path; its "play/" prefix is cut off and "(Clone)" added to get the object
			// name the spawn will have.
			string first = Assets.EnemyPrefabs[EnemyGenerator.TYPE_TABLE[GameManager.GetEventEnemyTable()[0]]].Substring("play/".Length) + "(Clone)";
			// Waits up to 600 frames for that formation, so every test starts its checks with
			// enemies already spawned.
			for (int i = 0; i < 600 && GameObject.Find(first) == null; i++) r.Do("wait 1");
			Assert.NotNull(GameObject.Find(first));
		}

		static void Lives(int ship0, int ship1, int ship2)
		{
			// Both sides are arrays, so a wrong ship reports all three lives together.
			Assert.Equal(new[] { ship0, ship1, ship2 }, new[] { GameManager.GetPlayerLife(0), GameManager.GetPlayerLife(1), GameManager.GetPlayerLife(2) });
		}

		/// <summary>The HUD's time (minutes and seconds), empty when hidden.</summary>
		static string Time() { return string.Concat(Session.VisibleSprites().Where(s => s.Name.StartsWith("time_score_spr")).Select(s => s.Sprite.Substring(5))); }

		/// <summary>The visible sprites whose object names start with either prefix.</summary>
		static string[] Shown(string a, string b) { return Session.VisibleSprites().Where(s => s.Name.StartsWith(a) || s.Name.StartsWith(b)).Select(s => s.Name).ToArray(); }

		/// <summary>
		/// Runs until the event hands back to event select; then the clear bit of that level is saved or not and the
		/// plate's trophy of that level shows it.
		/// </summary>
		static void Ends(Run r, int plate, int level, bool cleared, int frames)
		{
			// Stops waiting as soon as the scene is no longer event; if frames run out first, the
			// next assert fails.
			for (int i = 0; i < frames && Host.ActiveSceneName == "event"; i++) r.Do("wait 1");
			Assert.Equal("eventselect", Host.ActiveSceneName);
			using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(r.Data, "PlayerData.dat"))))
			{
				// Each saved key is a 4-byte int at offset 4 times the key, so plate 2 reads key
				// 42 at byte 168.
				br.BaseStream.Position = 4 * (40 + plate);
				// Shift binds tighter than the bitwise and, so this tests bit level alone: level 3
				// tests mask 8.
				Assert.Equal(cleared, (br.ReadInt32() & 1 << level) != 0);
			}
			// The trophy is read one frame after the scene change rather than in the same frame.
			r.Do("wait 1");
			Assert.Equal((cleared ? "trophy_normal_" : "trophy_empty_") + level, ((UISprite)GameObject.Find("button_trophy_" + (plate * 10 + level)).GetComponent("UISprite")).spriteName);
		}

		[Fact]
		public void Event01ClearsAtEightKillsWithAllShipsAndNoSubWeapon()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(9, 2))
				{
					Lives(5, 5, 5);
					Assert.Equal(0, GameManager.GetWeapon());
					Assert.Equal("", Time());
					// Checked at the start, so the eight kills that clear this event are not
					// already done.
					Assert.True(GameManager.GetDeathEnemyCount() < 8);
					Ends(r, 9, 2, true, 1200);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void Event02FailsWhenItsMinuteRunsOutShortOfTwoHundredKills()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(2, 0))
				{
					Lives(5, 5, 5);
					// The timer has already run for a few seconds by now, so a range is used.
					Assert.InRange(GameManager.GetEventClass().GetTimer(), 55, 60);
					Assert.Matches("^00[0-5][0-9]$", Time());
					Ends(r, 2, 0, false, 4200);
					Assert.True(GameManager.GetDeathEnemyCount() < 200);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void Event03HasOneShipAndNoMainShotItsPauseLeavesForEventSelectAndItFailsWhenTheShipIsLost()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(3, 1))
				{
					Lives(1, 0, 0);
					Assert.Null(GameObject.Find("Valcan(Clone)"));
					// The pause menu's title button leads back to event select, not the title;
					// Pick then starts the same event a second time.
					r.TapOn("button_pause_spr").Do("wait 12").TapOn("pause_title_spr").Do("wait 60");
					Assert.Equal("eventselect", Host.ActiveSceneName);
					Pick(r, 3, 1);
					// The prefix "scene: e" takes both eventselect and event lines, giving the
					// order of the two visits.
					Assert.Equal(new[] { "scene: eventselect", "scene: event", "scene: eventselect", "scene: event" }, r.Printed.Where(l => l.StartsWith("scene: e")));
					Lives(1, 0, 0);
					Ends(r, 3, 1, false, 1200);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void Event04ShootsChargeShotsOnlyAndClearsWhenItsMidBossTableIsThrough()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(7, 3))
				{
					Lives(5, 5, 5);
					Assert.NotNull(GameObject.Find("ChargeShot(Clone)"));
					Assert.Null(GameObject.Find("Valcan(Clone)"));
					Ends(r, 7, 3, true, 4500);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void Event05HasNoBombInRobotFormAndClearsWhenItsMidBossTableIsThrough()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(1, 4))
				{
					Assert.Equal(new[] { 17, 19, 21, -1 }, GameManager.GetEventEnemyTable());
					Assert.Equal(new[] { "button_formation_spr" }, Shown("button_f", "icon_bom"));
					r.TapOn("button_comb_spr").Do("wait 30");
					Assert.Equal(new[] { "icon_bom0", "icon_bom1", "icon_bom2" }, Shown("button_f", "icon_bom"));
					r.TapOn("button_bom_spr").Do("wait 30");
					Assert.Equal(3, Shown("button_f", "icon_bom").Length);
					Ends(r, 1, 4, true, 3600);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void Event06ShootsTheMainGunAloneAndFailsWhenItsMinuteRunsOut()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(6, 0))
				{
					Assert.Equal(0, GameManager.GetWeapon());
					Assert.NotNull(GameObject.Find("Valcan(Clone)"));
					Ends(r, 6, 0, false, 4200);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void Event07HasThreeLivesAShipNoAttackAndClearsWhenAMinuteIsSurvived()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(8, 0))
				{
					Lives(3, 3, 3);
					Assert.Empty(GameObject.FindGameObjectsWithTag("Attack"));
					// Made invincible only after the lives are checked, so the minute is survived
					// whatever hits the ship.
					GameManager.DebugSetPlayerMuteki(true);
					Ends(r, 8, 0, true, 4200);
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void Event08HasTheThunderLaserOnOneShipAndFailsWhenItIsLost()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(0, 0))
				{
					Assert.Equal((int)PlayerGun.SUB_WEAPON_TYPE.THUNDER_LASER, GameManager.GetWeapon());
					Lives(5, 0, 0);
					// With ship 0 cut to one life and no other ship, the first hit ends the event
					// within the 1800 frames.
					GameManager.SetPlayerLife(0, 1);
					Assert.Null(GameObject.Find("Valcan(Clone)"));
					Ends(r, 0, 0, false, 1800);
				}
			});
		}

		[Fact]
		public void Event09HasTheBoomerangOnOneShipAndFailsWhenItIsLost()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(4, 0))
				{
					Assert.Equal((int)PlayerGun.SUB_WEAPON_TYPE.BOOMERANG_SHOT, GameManager.GetWeapon());
					Lives(5, 0, 0);
					GameManager.SetPlayerLife(0, 1);
					Ends(r, 4, 0, false, 1800);
				}
			});
		}

		[Fact]
		public void Event10HasTheWaveLaserOnOneShipAndFailsWhenItIsLost()
		{
			Fresh.Run(() =>
			{
				using (Run r = Start(5, 0))
				{
					Assert.Equal((int)PlayerGun.SUB_WEAPON_TYPE.WAVE_LASER, GameManager.GetWeapon());
					Lives(5, 0, 0);
					GameManager.SetPlayerLife(0, 1);
					Ends(r, 5, 0, false, 1800);
				}
			});
		}
	}
}
