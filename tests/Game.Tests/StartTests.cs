/*
 * Checks the first start from logo to title and the title's button routing. The first-start test
 * runs twice on one data directory. The first run must register a temporary user with a single web
 * request and write PlayerData.dat. The second run must read those values back and make no web
 * request at all.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartGoesFromLogoToTitleRegistersTheUserAndWritesTheSaveFile()
		{
			string data = Fresh.DataDir();
			Fresh.Run(dir =>
			{
				using (Run r = new Run(data: dir))
				{
					r.Do("wait 60");
					Assert.Equal(new[] { "scene: logo", "scene: title" }, r.Printed.Where(l => l.StartsWith("scene:")));
					Assert.Single(r.S.Web.RequestLog, "GET http://games.example/api/TmpUserRegister/");
					Assert.Single(r.Printed, l => l.StartsWith("web: "));
					Assert.True(r.Saw("web: GET http://games.example/api/TmpUserRegister/"));
					Assert.True(File.Exists(Path.Combine(dir, "PlayerData.dat")));
				}
			}, data);
			Fresh.Run(dir =>
			{
				using (Run r = new Run(data: dir))
				{
					r.Do("wait 60");
					PlayerData pd = PlayerData.GetInstance();
					// These values can only come from the save file written by the first run,
					// since the second run makes no request.
					Assert.Equal(1, pd.Get((int)PlayerData.DATA_KEY.FIRST_FLAG));
					Assert.Equal(PlayerData.CONFIG_DEFAULT_PARAM, pd.Get((int)PlayerData.DATA_KEY.CONFIG_PARAM));
					Assert.Equal("true", pd.GetUser((int)PlayerData.USER_DATA_KEY.REGISTER));
					Assert.Equal("tmp-user-1", pd.GetUser((int)PlayerData.USER_DATA_KEY.USER_ID));
					Assert.Equal("1", pd.GetUser((int)PlayerData.USER_DATA_KEY.USER_NAME));
					Assert.Empty(r.S.Web.RequestLog);
					Assert.DoesNotContain(r.Printed, l => l.StartsWith("web: "));
				}
			}, data);
		}

		[Fact]
		public void TitleButtonsRouteTheirTaps()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60");
					// The title shows nine buttons named button[n], by index.
					Assert.Equal(9, GamePlayer.Session.VisibleSprites().Count(s => s.Name.StartsWith("button[")));
					r.TapOn("button[6]");
					Assert.True(r.Saw("open url: http://catalog.studio.example/"));
					// A two-frame wait comes between taps, so each tap is handled on its own.
					r.Do("wait 2").TapOn("button[8]");
					Assert.True(r.Saw("open url: http://www.studio.example/pp/"));
					r.Do("wait 2").TapOn("button[5]");
					Assert.True(r.Saw("open url: http://games.example/leaderboard/1/GalaxyGladiator-VERYEASY/user1/"));
					r.Do("wait 2").TapOn("button[0]").Do("wait 30");
					Assert.Equal("equip", Host.ActiveSceneName);
				}
			});
		}
	}
}
