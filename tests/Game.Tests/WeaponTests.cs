/*
 * Tests the weapons in play: the sub-weapons, the charge shot, formation changes, the union into a
 * robot, and the robot's bomb. PlayWithThreeShips goes from the title through equip into play,
 * waits out the stage opening, and gives the controller the two option ships. The tests then tap
 * HUD buttons and check the controller's main type and ship order. They check the shots and
 * effects that appear in the scene by name, and count the visible HUD sprites with Shown. Until
 * comes from PlayTests through using static.
 */
using System;
using System.Linq;
using System.Reflection;
using GamePlayer;
using UnityEngine;
using Xunit;
using static Game.Tests.PlayTests;

namespace Game.Tests
{
	public class WeaponTests
	{
		static int Shown(string name) { return Session.VisibleSprites().Count(s => s.Name == name); }

		static PlayerController Controller { get { return GameObject.Find("Player").GetComponent<PlayerController>(); } }

		/// <summary>From the start through equip's first weapon into play, with the two other ships picked up.</summary>
		static PlayerController PlayWithThreeShips(Run r)
		{
			r.Do("wait 60").TapOn("button[0]").Do("wait 60").TapOn("plane_weapon_0");
			Until(r, () => Host.ActiveSceneName == "play", 300);
			// 270 frames is past the stage start sequence, which ends within 260 frames in
			// PlayTests.
			r.Do("wait 270");
			GameManager.DebugSetPlayerMuteki(true);
			Controller.EarnItem(Item.ITEM_TYPE.OPTION01);
			Controller.EarnItem(Item.ITEM_TYPE.OPTION02);
			return Controller;
		}

		[Fact]
		public void EachSubWeaponFiresAndItsHitsDestroyEnemiesOrTheStunShotStopsThem()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60").TapOn("button[0]").Do("wait 60");
					// Both fields are private, so they are read and set by reflection.
					FieldInfo noMain = typeof(PlayerGun).GetField("isNoMainAttack", BindingFlags.Instance | BindingFlags.NonPublic);
					FieldInfo update = typeof(Enemy).GetField("updateFunc", BindingFlags.Instance | BindingFlags.NonPublic);
					for (int weapon = 1; weapon <= 9; weapon++)
					{
						// As an event's limit does: no main shot, so every hit is the sub-weapon's.
						GameManager.SetWeapon(weapon);
						Host.LoadScene("play");
						GameManager.DebugSetPlayerMuteki(true);
						// The main shot of ship 0 is turned off, so any enemy death or stop has to
						// come from the sub-weapon.
						noMain.SetValue(GameObject.Find("Player/0").GetComponent<PlayerGun>(), true);
						if (weapon == (int)PlayerGun.SUB_WEAPON_TYPE.STAN_SHOT)
							Until(r, () => GameObject.FindObjectsOfType(typeof(Enemy)).Any(e => ((Delegate)update.GetValue(e)).Method.Name == "UpdateStop"), 1500);
						else
							Until(r, () => GameManager.GetDeathEnemyCount() > 0, 1500);
					}
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void TheChargeShotFiresForTheShipAndEachRobotGunAndTheHudShowsTheCharge()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					PlayerController pc = PlayWithThreeShips(r);
					Assert.Equal(0, Shown("plate_charge_spr"));
					r.TapOn("button_charge_spr").Do("wait 20");
					Assert.Equal(1, Shown("plate_charge_spr"));
					// The gauge fills over the first 90 percent of charge and stays full after
					// that. For example, 45 percent gives 45 / 90 * 127 = 63.5 pixels.
					Assert.Equal(Math.Min(pc.GetChargePercent(), 90) / 90f * 127, Session.VisibleSprites().First(s => s.Name == "gauge_c_spr").Width, 3);
					Until(r, () => GameObject.Find("ChargeShot(Clone)") != null, 60);
					for (int robot = 3; robot <= 5; robot++)
					{
						r.TapOn("button_comb_spr");
						Assert.Equal(robot, pc.GetMainType());
						r.TapOn("button_charge_spr");
						// Robots 3, 4 and 5 fire shots whose names end in 01, 02 and 03.
						string shot = "ChargeRoboShot0" + (robot - 2) + "(Clone)";
						Until(r, () => GameObject.Find(shot) != null, 120);
						// Still out a few frames later: the shots left the robot that fired them.
						r.Do("wait 5");
						Assert.NotNull(GameObject.Find(shot));
						// Splitting and then changing formation puts the next ship in the lead, so
						// the next union gives the next robot type.
						r.TapOn("button_comb_spr").TapOn("button_formation_spr").Do("wait 12");
					}
					Assert.Empty(Host.Errors);
				}
			});
		}

		[Fact]
		public void FormationChangesTheLeadShipUnionMakesItARobotWhoseBombsClearBulletsAndHitEveryEnemy()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					PlayerController pc = PlayWithThreeShips(r);
					r.TapOn("button_formation_spr").Do("wait 1");
					Assert.NotNull(GameObject.Find("PlayerChangeFormation(Clone)"));
					r.Do("wait 12");
					Assert.Null(GameObject.Find("PlayerChangeFormation(Clone)"));
					// One formation change turns the order 0, 1, 2 into 1, 2, 0, so ship 1 leads.
					Assert.Equal(new[] { 1, 2, 0 }, pc.GetShipOrder());
					Assert.Equal(0, Shown("icon_bom0") + Shown("icon_bom1") + Shown("icon_bom2"));

					r.TapOn("button_comb_spr");
					// With ship 1 leading, the union gives robot type 4, and the Player/1 object
					// is removed.
					Assert.Equal(4, pc.GetMainType());
					Assert.Null(GameObject.Find("Player/1"));
					r.Do("screen");
					Assert.Contains("  object body [robo_02] at ", r.Printed.Last());
					Assert.DoesNotContain("[myship_", r.Printed.Last());
					Assert.Equal(3, Shown("icon_bom0") + Shown("icon_bom1") + Shown("icon_bom2"));
					Assert.Equal(0, Shown("button_formation_spr"));
					Until(r, () => GameObject.FindGameObjectsWithTag("AttackEnemy").Length > 0, 900);
					int dead = GameManager.GetDeathEnemyCount();
					r.TapOn("button_bom_spr");
					// The bomb clears the enemy bullets in the same frame as the tap, with no
					// wait, and raises the enemy death count.
					Assert.Empty(GameObject.FindGameObjectsWithTag("AttackEnemy"));
					Assert.True(GameManager.GetDeathEnemyCount() > dead);
					Assert.NotNull(GameObject.Find("bombEffect(Clone)"));
					// One of the three bomb icons is used up, and icon_bom0 is the one that goes.
					Assert.Equal(2, Shown("icon_bom1") + Shown("icon_bom2"));

					r.TapOn("button_comb_spr");
					// Splitting the robot again gives main type 1, the lead ship's, and Player/1
					// comes back.
					Assert.Equal(1, pc.GetMainType());
					Assert.NotNull(GameObject.Find("Player/1"));
					Assert.Empty(Host.Errors);
				}
			});
		}
	}
}
