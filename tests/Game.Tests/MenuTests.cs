/*
 * Menu tests driving the title screen into status, config, tutorial, credit, event select and
 * equip by tapping sprites and checking what is shown or saved. SpriteOf, Shown and Saved are
 * shared helpers: they read one sprite name, join the visible digit sprites into a string, or read
 * one key from PlayerData.dat on disk. Most tests write a PlayerData value, move through a menu
 * and return to the title. The config test runs twice on one data folder, so the second fresh load
 * checks only what was written to disk.
 */
using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>The sprite name of the active object of that name, null when there is none.</summary>
		internal static string SpriteOf(string name)
		{
			GameObject go = GameObject.Find(name);
			// Returns null both when no such object is found and, for Assert.Null, when a window
			// is closed.
			return go == null ? null : ((UISprite)go.GetComponent("UISprite")).spriteName;
		}

		/// <summary>The visible sprites named name* whose sprite starts with prefix: the rest of each sprite name, in order.</summary>
		internal static string Shown(string name, string prefix)
		{
			// The matches are joined in the order VisibleSprites returns them, so digits named
			// num_0, num_0, num_1, num_2 give "0012".
			return string.Concat(Session.VisibleSprites().Where(v => v.Name.StartsWith(name) && v.Sprite.StartsWith(prefix)).Select(v => v.Sprite.Substring(prefix.Length)));
		}

		internal static int Saved(string dir, PlayerData.DATA_KEY key)
		{
			using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(dir, "PlayerData.dat"))))
			{
				// Each key is one 4-byte int, read little-endian by BinaryReader; key 10 reads
				// bytes 40 to 43. The file is opened afresh, so this sees only what the game has
				// already written.
				br.BaseStream.Position = 4 * (int)key;
				return br.ReadInt32();
			}
		}

		[Fact]
		public void TitleShowsANewUnlockOnceAndClosesItWithBack()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					// Written before the title's first 60 frames pass, so the title finds it when
					// it looks for new unlocks.
					PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.STATUS_0_HOURS, 30);
					r.Do("wait 60");
					Assert.Equal("message_7", SpriteOf("message_window[3]"));
					// The window is closed by tapping it, and it stays closed after going to
					// status and back.
					r.TapOn("message_window[4]").Do("wait 40");
					Assert.Null(SpriteOf("message_window[3]"));
					r.TapOn("button[1]");
					// lastOneShot is checked right after the tap, before any wait, so it is the
					// sound of that tap.
					Assert.Equal("SE_DECIDE", GameObject.Find("Sound(Clone)").GetComponent<AudioSource>().lastOneShot.name);
					r.Do("wait 60").TapOn("back_button_spr").Do("wait 30");
					Assert.Equal("title", Host.ActiveSceneName);
					Assert.Null(SpriteOf("message_window[3]"));
				}
			});
		}

		[Fact]
		public void StatusShowsTheSavedStatisticsOfEachDifficultyPage()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60");
					PlayerData pd = PlayerData.GetInstance();
					// These values are written directly, with no save step, and the status screen
					// shows them when it opens.
					pd.Set((int)PlayerData.DATA_KEY.STATUS_0_HISCORE, 1234);
					pd.Set((int)PlayerData.DATA_KEY.STATUS_4_HISCORE, 98765);
					pd.Set((int)PlayerData.DATA_KEY.STATUS_4_HOURS, 125);
					r.TapOn("button[1]").Do("wait 60");
					Assert.Equal("000001", Shown("exp_spr_", "username_"));
					Assert.Equal("0001234", Shown("high_score_spr", "num_"));
					r.TapOn("page_button_spr0").Do("wait 70");
					Assert.Equal("level_4", SpriteOf("level_spr"));
					Assert.Equal("0098765", Shown("high_score_spr", "num_"));
					// Saved value 125 shows as 2 hours 05 minutes.
					Assert.Equal("0002hour05min", Shown("hours_spr", "num_"));
					r.TapOn("page_button_spr1").Do("wait 70");
					Assert.Equal("0001234", Shown("high_score_spr", "num_"));
					r.TapOn("back_button_spr").Do("wait 30");
					Assert.Equal("title", Host.ActiveSceneName);
				}
			});
		}

		[Fact]
		public void ConfigChangesWhatIsShownAndBackSavesItForTheNextStart()
		{
			// One data folder for both runs, made outside them, so the second run starts on the
			// first run's saved file.
			string data = Fresh.DataDir();
			Fresh.Run(dir =>
			{
				using (Run r = new Run(data: dir))
				{
					r.Do("wait 60").TapOn("button[2]").Do("wait 60");
					Assert.Equal("button_easy_on", SpriteOf("button_difficulty_spr1"));
					r.TapOn("button_difficulty_spr3").TapOn("sound_tap[1]").TapOn("v_control_setting0").TapOn("display_setting1");
					// The list is dragged up 220 pixels to bring the position setting into view
					// before it is tapped.
					r.Do("down 320 300", "move 320 400", "move 320 520", "up").TapOn("position_setting0");
					// A slow drag from a button scrolls the list, and its release leaves the button as it was.
					Vector2 p = r.S.Where("display_setting0");
					r.Do("down " + p.x + " " + p.y);
					for (int dy = 10; dy <= 60; dy += 10) r.Do("move " + p.x + " " + (p.y - dy));
					r.Do("up");
					Assert.Equal("button_hard_on", SpriteOf("button_difficulty_spr3"));
					Assert.Equal("button_easy_off", SpriteOf("button_difficulty_spr1"));
					Assert.Equal(6, Session.VisibleSprites().Count(v => v.Name == "sound_level_gauge1"));
					Assert.Equal("button_on_on", SpriteOf("v_control_setting0"));
					Assert.Equal("button_off_on", SpriteOf("display_setting1"));
					Assert.Equal("button_right_on", SpriteOf("position_setting0"));
					Assert.Equal(1, GameManager.GetControllerType());
					r.TapOn("back_button_spr").Do("wait 30");
					Assert.Equal("title", Host.ActiveSceneName);
					// Saved only once back is tapped, so it is read from disk after returning to
					// the title.
					Assert.Equal(PlayerData.CONFIG_VIRTUAL_PAD_MASK | PlayerData.CONFIG_PAD_POSITION_MASK | 6, Saved(dir, PlayerData.DATA_KEY.CONFIG_PARAM));
					Assert.Equal(3, Saved(dir, PlayerData.DATA_KEY.CONFIG_LEVEL));
				}
			}, data);
			// A new fresh load with the same folder: nothing carries over but the saved file.
			Fresh.Run(dir =>
			{
				using (Run r = new Run(data: dir))
				{
					r.Do("wait 60").TapOn("button[2]").Do("wait 60");
					Assert.Equal("button_hard_on", SpriteOf("button_difficulty_spr3"));
					Assert.Equal(6, Session.VisibleSprites().Count(v => v.Name == "sound_level_gauge1"));
					Assert.Equal("button_on_on", SpriteOf("v_control_setting0"));
					Assert.Equal("button_off_on", SpriteOf("display_setting1"));
					Assert.Equal("button_right_on", SpriteOf("position_setting0"));
				}
			}, data);
		}

		[Fact]
		public void TutorialTurnsItsPagesBothWays()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60").TapOn("button[4]").Do("wait 60").TapOn("button_next");
					// After one next the page reads 2 of 5; two prevs then wrap round from page 1
					// to page 5.
					Assert.Equal("2s5", Shown("page_spr", "num_"));
					Assert.Equal("1", Shown("title_spr", "page_"));
					r.TapOn("button_prev").TapOn("button_prev");
					Assert.Equal("5s5", Shown("page_spr", "num_"));
					Assert.Equal("0", Shown("title_spr", "page_"));
					Assert.Equal("Tutorial_mat_en_03", ((UISprite)GameObject.Find("page_spr0").GetComponent("UISprite")).atlas.spriteMaterial.name);
					r.TapOn("back_button_spr").Do("wait 30");
					Assert.Equal("title", Host.ActiveSceneName);
				}
			});
		}

		[Fact]
		public void CreditShowsAndGoesBack()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60").TapOn("button[7]").Do("wait 60");
					Assert.Equal("0123", Shown("line_spr", "string_"));
					r.TapOn("back_button_spr").Do("wait 60");
					Assert.Equal("title", Host.ActiveSceneName);
				}
			});
		}

		[Fact]
		public void EventSelectDescribesOpenEventsAndStartsOneByItsTrophy()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60").TapOn("button[3]").Do("wait 60");
					r.TapOn("plate_event_name1").Do("wait 12");
					// The second plate's name opens no description window.
					Assert.Null(SpriteOf("message_window6"));
					r.TapOn("plate_event_name0").Do("wait 12");
					Assert.Equal("0", Shown("message_window0", "descriptive_text_"));
					r.TapOn("message_window6").Do("wait 12");
					Assert.Null(SpriteOf("message_window6"));
					r.TapOn("back_button_spr").Do("wait 60");
					Assert.Equal("title", Host.ActiveSceneName);
					r.TapOn("button[3]").Do("wait 60");
					// Tapping this trophy leaves the scene at event select.
					r.TapOn("button_trophy_12").Do("wait 12");
					Assert.Equal("eventselect", Host.ActiveSceneName);
					// Scrolled so that the open event's name plate is clipped and its trophies still show.
					r.Do("down 320 600");
					for (int dy = 10; dy <= 60; dy += 10) r.Do("move 320 " + (600 + dy));
					r.Do("up", "wait 12");
					Assert.DoesNotContain(Session.VisibleSprites(), v => v.Name == "plate_event_name0");
					// By plate times ten plus level, button_trophy_3 is plate 0 at level 3, as the
					// level assert checks.
					r.TapOn("button_trophy_3").Do("wait 60");
					Assert.Equal("event", Host.ActiveSceneName);
					Assert.IsType<Event08>(GameManager.GetEventClass());
					Assert.Equal(3, GameManager.GetGameLevel());
				}
			});
		}

		[Fact]
		public void EquipLevelsUpWithEnoughExpAndFliesOutWithTheChosenWeapon()
		{
			Fresh.Run(dir =>
			{
				using (Run r = new Run(data: dir))
				{
					r.Do("wait 60");
					// EXP 150 is enough for the first level-up; after it 50 is left, so that step
					// costs 100.
					PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.EXP, 150);
					r.TapOn("button[0]").Do("wait 90");
					r.TapOn("icon_lvup_on_0").Do("wait 5").TapOn("button_yesno_spr_yes").Do("wait 5");
					Assert.Equal("levelup", Shown("dialog_spr", "frame_"));
					// Single fails if there is no OK button with that sprite or more than one, and
					// the tap goes to its screen position.
					Session.VisibleSprite ok = Session.VisibleSprites().Single(v => v.Sprite == "button_back" && v.Name == "button_yesno_spr_ok");
					r.S.Tap(ok.X, ok.Y);
					r.Do("wait 15");
					Assert.Equal("level_2", SpriteOf("level_spr_0"));
					Assert.Equal(50, Saved(dir, PlayerData.DATA_KEY.EXP));
					Assert.Equal(1, Saved(dir, PlayerData.DATA_KEY.SUB_LEVEL_5));
					// The next level costs 200: refused.
					r.TapOn("icon_lvup_on_0").Do("wait 5");
					Assert.Equal("", Shown("dialog_spr", "frame_"));
					r.TapOn("button_back_spr").Do("wait 5").TapOn("button_yesno_spr_yes").Do("wait 80");
					Assert.Equal("title", Host.ActiveSceneName);
					// At level 5 the last level-up, out of reach, still shows its cost in gray.
					PlayerData.GetInstance().Set((int)PlayerData.DATA_KEY.SUB_LEVEL_5, 4);
					r.TapOn("button[0]").Do("wait 90");
					Assert.Equal("level_5", SpriteOf("level_spr_0"));
					Assert.Equal("0001600", Shown("weapon_exp_score_spr0", "num_g_"));
					r.TapOn("plane_weapon_0");
					r.Do("wait 200");
					// The weapon number comes from the saved equip state, not from the plane
					// tapped.
					Assert.Equal(6, GameManager.GetWeapon());
					Assert.Equal("play", Host.ActiveSceneName);
				}
			}, Fresh.DataDir());
		}
	}
}
