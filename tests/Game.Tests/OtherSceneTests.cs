/*
 * Drives two scenes besides play through the Run harness and checks what they show and where they
 * lead. The multiplayer test connects to a loop-back peer, drags one ship and checks that both
 * ship positions change, then sets the boss flag and waits for the match to end at the title. The
 * image test checks that the scene requests its picture, draws it over the full 640x960 screen,
 * and returns to the title on a tap. Z reads a named object's world z, which both ship checks
 * compare against.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OtherSceneTests
	{
		static float Z(string name) { return GameObject.Find(name).transform.position.z; }

		[Fact]
		public void MultiplayMenuConnectsTheShipMovesThePeerFollowsAndTheBossTimerEndsTheGame()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("multiplaymenu"))
				{
					r.Do("wait 2", "tap 175 810", "wait 40");
					Assert.True(r.Saw("scene: multiplay"));
					r.Do("screen");
					// Two ship sprites in the screen print show that both sides of the connection
					// have a ship.
					Assert.Equal(2, r.Printed.Last().Split('\n').Count(l => l.StartsWith("  object 0 [myship_01] at ")));
					// The loop-back peer has the higher id, so this side is the CLIENT and steers Player_2.
					float z1 = Z("Player_1"), z2 = Z("Player_2");
					r.Do("down 320 100");
					// Twelve moves of 20 pixels each take the finger from y 100 to y 340, and the
					// assertion below expects that drag to move Player_2 exactly 6 in z.
					for (int i = 1; i <= 12; i++) r.Do("move 320 " + (100 + 20 * i));
					r.Do("up", "wait 20");
					Assert.Equal(z2 + 6, Z("Player_2"), 3);
					Assert.True(Z("Player_1") > z1 + 3);

					MpGameManager.SetBossAppearFlag();
					// After SetBossAppearFlag, 3650 frames are allowed for the boss timer to run
					// out and the scene to change to the title.
					r.Do("wait 3650");
					Assert.True(r.Saw("scene: title"));
				}
			});
		}

		[Fact]
		public void ImageSceneShowsTheDownloadedImageAndATapReturnsToTheTitle()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("gamecenter"))
				{
					string url = "https://www.google.co.jp/logos/2012/clara_schuman-2012-hp.jpg";
					r.Do("wait 30");
					Assert.Contains("GET " + url, r.S.Web.RequestLog);
					// The texture has to be drawn at 0,0 with size 640x960, which is the full
					// screen, and tagged with the same address that was requested.
					Assert.Contains("texture (0, 0, 640, 960) \"" + url + "\"", GUI.LastDraws.Select(d => d.ToString()));
					r.Do("tap 320 480", "wait 60");
					Assert.True(r.Saw("scene: title"));
				}
			});
		}
	}
}
