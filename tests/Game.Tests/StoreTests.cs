/*
 * Tests the in-app purchase paths that add EXP. BuyFirstExpPlate goes from the title through
 * button[0] to the first EXP plate and confirms the buy. The default store refuses the purchase,
 * and an Approver that returns true lets it go through. The continue test runs out of ships with
 * no EXP and checks that refusing the purchase leads on to game over.
 */
using System.Linq;
using GamePlayer;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoreTests
	{
		static void BuyFirstExpPlate(Run r)
		{
			r.Do("wait 60").TapOn("button[0]").Do("wait 60");
			r.TapOn("plate_buyexp0").Do("wait 10").TapOn("button_yesno_spr_yes").Do("wait 30");
		}

		[Fact]
		public void BuyingExpIsRefusedByTheStoreAndExpStays()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run())
				{
					BuyFirstExpPlate(r);
					Assert.Null(GameObject.Find("button_yesno_spr_yes"));
					// A refused purchase closes the yes/no dialog, leaves IsResult false and adds
					// no EXP.
					Assert.False(MonoSingleton<Stg2StoreMan>.instance.IsResult());
					Assert.Equal(0, PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.EXP));
				}
			});
		}

		[Fact]
		public void APaidPurchaseAddsTheProductsPointsAndSavesThem()
		{
			Fresh.Run(() =>
			{
				GoogleIAB.Approver = sku => true;
				using (Run r = new Run())
				{
					BuyFirstExpPlate(r);
					Assert.True(MonoSingleton<Stg2StoreMan>.instance.IsResult());
					// Load reads the saved data back from disk, so the 100 EXP checked next must
					// have been saved, not only held in memory.
					PlayerData.GetInstance().Load();
					Assert.Equal(100, PlayerData.GetInstance().Get((int)PlayerData.DATA_KEY.EXP));
				}
			});
		}

		[Fact]
		public void ContinueWithoutExpOffersThePurchaseAndARefusalGoesOnToTheResult()
		{
			Fresh.Run(() =>
			{
				using (Run r = new Run("play"))
				{
					GameManager.SetPlayerLife(0, 1);
					for (int i = 0; i < 1500 && !GameManager.IsPlayerDeath(); i++) r.Do("wait 1");
					// The first message_window4 tap chooses to continue. With no EXP, the second
					// tap reaches the purchase offer.
					r.Do("wait 200").TapOn("message_window4").Do("wait 10").TapOn("message_window4").Do("wait 30");
					Assert.False(MonoSingleton<Stg2StoreMan>.instance.IsResult());
					// Once the store refuses, message_window6 and then message_window5 go on to
					// game over, and the lost ship stays at zero life.
					r.TapOn("message_window6").Do("wait 15").TapOn("message_window5").Do("wait 10");
					Assert.Contains(Session.VisibleSprites(), s => s.Sprite == "telop_gameover");
					Assert.Equal(0, GameManager.GetPlayerLife(0));
				}
			});
		}
	}
}
