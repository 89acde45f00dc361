/*
 * Calls the share managers directly, as the result screen would, and checks what each prints and
 * what state it ends in. The Twitter post has to open the tweet intent with the message in it. The
 * Facebook dialog is polled frame by frame until it stops waiting, and it must then report a
 * result, a login and the posted text.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The result screen's share buttons are not shown in this version: these call them as ngui_result would.
	public class SnsTests
	{
		[Fact]
		public void TwitterPostOpensTheTweetIntent()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60");
					MonoSingleton<Stg2TwitterMan>.instance.RequestPostMesssage("stage 3 cleared");
					// The spaces in the message come out as '+' in the intent's text parameter.
					Assert.True(r.Saw("open url: https://twitter.com/intent/tweet?text=stage+3+cleared"));
					Assert.True(MonoSingleton<Stg2TwitterMan>.instance.IsResult());
				}
			});
		}

		[Fact]
		public void FacebookPostDialogRunsThroughLoginToThePost()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					r.Do("wait 60");
					Stg2FacebookMan fb = MonoSingleton<Stg2FacebookMan>.instance;
					fb.RequestPostDialog("new high score");
					// The loop steps at most 60 frames while IsWait is true, then the assert
					// checks that the wait did end.
					for (int i = 0; i < 60 && fb.IsWait(); i++) r.Do("wait 1");
					Assert.False(fb.IsWait());
					Assert.True(fb.IsResult());
					Assert.True(fb.IsLogin());
					Assert.True(r.Saw("facebook post: new high score"));
					Assert.Empty(Host.Errors);
				}
			});
		}
	}
}
