/*
 * Exercises the store scene and ad handling against a started game server. The ad fields of
 * RALVENIXAdHelper and RALVENIXGameConstants are static and outlive a GameRun, so Home resets them
 * before each run. IAP.SetPaidForTest marks a product as paid before the run starts. Tests that
 * set it clear it in finally so later tests see it unpaid. Ad behaviour is judged by counting
 * output lines with Count, often as a snapshot taken before an action and compared after it.
 */
using System;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Jobs 16 and 27: the store, its purchases and its video; the ads of RALVENIXAdHelper.
    public class StoreTests
    {
        // Online at home, with the ad state a fresh start has.
        static GameRun Home()
        {
            // A zero timer and a default start time give no ad-free window. The ad-free test
            // restores the same default when it ends.
            RALVENIXAdHelper.interstitialTimer = 0;
            RALVENIXAdHelper._adbreakStartTime = default(DateTime);
            RALVENIXGameConstants.isInterstitialLoaded = false;
            RALVENIXGameConstants.isInterstitialRequested = false;
            GameRun game = new GameRun(Server.GameServer.Start());
            game.Home();
            return game;
        }

        /// <summary>
        /// Splits the output on newlines and counts the lines that contain the text. A line holding
        /// the text twice still counts once.
        /// </summary>
        static int Count(GameRun game, string line)
        {
            return game.Output.ToString().Split('\n').Count(l => l.Contains(line));
        }

        [Fact]
        public void EveryPaidPackAnswersUnpaidAndTheBalanceStays()
        {
            using (GameRun game = Home())
            {
                int balance = ScoreManager.CoinBalance;
                game.Run("call FreeDriveLevel.BuyCoins", "frames 2");
                // Ten store tiles are pressed, each answering unpaid.
                foreach (string tile in new[] { "allinone", "unlimitedFuel", "noAds", "coinPack1", "coinPack2", "coinPack3", "coinPack4", "coinPack5", "unlimitedHealth", "Vehicle_Cat_1" })
                {
                    game.Run("call " + tile + ".Press");
                }
                // Four direct Store calls add to the ten tile presses, so 10 + 4 = 14 unpaid
                // answers are expected.
                game.Run("call Store.BuyCoinPack_1", "call Store.BuyCoinPack_4", "call Store.BuyNoAds", "call Store.IAP_Combo", "frames 1");
                Assert.Equal(14, Count(game, "-> unpaid"));
                Assert.Equal(balance, ScoreManager.CoinBalance);
                Assert.DoesNotContain(G2WIAPHelper.instance.Store_IAPPacks, p => p.IsPurchased);
                Assert.False(RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboPurchased);
                // The pack's description text is checked after all the refused purchases.
                Assert.Equal("1,000 COINS", GameObject.Find("coinPack1").transform.Find("_descriptionText").GetComponent<UnityEngine.UI.Text>().text);
                Assert.DoesNotContain("Exception", game.Output.ToString());
            }
        }

        [Fact]
        public void TheStoreVideoAddsOneOfItsCoinAmounts()
        {
            using (GameRun game = Home())
            {
                int balance = ScoreManager.CoinBalance;
                game.Run("call FreeDriveLevel.BuyCoins", "frames 2", "call Store.WatchVideoBtn", "frames 5");
                // The gain must equal one of the listed reward amounts, because the video may pay
                // any of them.
                Assert.Contains(ScoreManager.CoinBalance - balance, RALVENIXGameConstants.RewardVideo_Coins);
            }
        }

        [Fact]
        public void BannersFollowTheSceneAndInterstitialsTheTimer()
        {
            using (GameRun game = Home())
            {
                Assert.True(game.Printed("MoPub: CreateBanner"));
                // At home the banner call carries False, and after GameOver loads it carries True.
                Assert.True(game.Printed("MoPub: ShowBanner YOUR_MOPUB_BANNER_PHONE_ID False"));
                game.Run("load GameOver", "frames 1");
                Assert.True(game.Printed("MoPub: ShowBanner YOUR_MOPUB_BANNER_PHONE_ID True"));

                // Two checks in a row only request an interstitial, and none is shown before the
                // timer runs out.
                game.Run("call RALVENIXAdHelper.CheckForInterstitial", "frames 2", "call RALVENIXAdHelper.CheckForInterstitial", "wait 2");
                Assert.True(game.Printed("MoPub: RequestInterstitialAd"));
                Assert.False(game.Printed("MoPub: ShowInterstitialAd"));
                // After waiting InterstitialTimer seconds, one more check shows the interstitial.
                game.Run("wait " + RALVENIXGameConstants.InterstitialTimer, "call RALVENIXAdHelper.CheckForInterstitial", "wait 2");
                Assert.True(game.Printed("MoPub: ShowInterstitialAd"));
            }
        }

        [Fact]
        public void AnOwnedNoAdsPackStopsBannersAndInterstitials()
        {
            string noAds = "com.example.drivinggame.no_ads";
            // Marked paid before Home, so the store opening in the run already sees it.
            IAP.SetPaidForTest(noAds);
            try
            {
                using (GameRun game = Home())
                {
                    game.Run("call FreeDriveLevel.BuyCoins", "frames 2");
                    Assert.True(RALVENIXGameConstants.NoAdsPurchased);
                    // Snapshots of the banner counts taken before the scene change.
                    int banners = Count(game, "MoPub: ShowBanner"), created = Count(game, "MoPub: CreateBanner");
                    game.Run("load ChapterLevelSelect", "frames 1", "call RALVENIXAdHelper.CheckForInterstitial", "frames 2");
                    // Loading home with the pack owned adds no banner calls and requests no
                    // interstitial.
                    Assert.Equal(banners, Count(game, "MoPub: ShowBanner"));
                    Assert.Equal(created, Count(game, "MoPub: CreateBanner"));
                    Assert.False(game.Printed("MoPub: RequestInterstitialAd"));
                }
            }
            finally
            {
                IAP.SetPaidForTest(noAds, false);
            }
        }

        // A coin pack paid for: its purchase pays the pack's coins.
        [Fact]
        public void APaidCoinPackAddsItsCoins()
        {
            string coinPack = "com.example.drivinggame.coin_pack_2";
            IAP.SetPaidForTest(coinPack);
            try
            {
                using (GameRun game = Home())
                {
                    int balance = ScoreManager.CoinBalance;
                    game.Run("call FreeDriveLevel.BuyCoins", "frames 2", "call coinPack2.Press", "frames 1");
                    // The expected gain is the CoinValue of the pack at index COINPACK_2, the same
                    // pack marked paid above.
                    Assert.Equal(balance + G2WIAPHelper.instance.Store_IAPPacks[(int)IAP_StorePacks.COINPACK_2].CoinValue, ScoreManager.CoinBalance);
                }
            }
            finally
            {
                IAP.SetPaidForTest(coinPack, false);
            }
        }

        // The ad-free window after its video on the result screen.
        [Fact]
        public void TheAdFreeVideoHoldsBackBannersAndInterstitials()
        {
            using (GameRun game = Home())
            {
                game.Run("load InterimScreen", "wait 1", "call InterimScreen.WatchVideoAdFree", "frames 5");
                Assert.True(RALVENIXAdHelper.isAdBreakOn);
                // Counts shown banners before GameOver loads inside the ad-free window.
                int banners = Count(game, "MoPub: ShowBanner YOUR_MOPUB_BANNER_PHONE_ID True");
                game.Run("load GameOver", "frames 1", "call RALVENIXAdHelper.CheckForInterstitial", "frames 2");
                Assert.Equal(banners, Count(game, "MoPub: ShowBanner YOUR_MOPUB_BANNER_PHONE_ID True"));
                Assert.False(game.Printed("MoPub: RequestInterstitialAd"));
                // Clears the ad-free window so it does not carry into later tests through the
                // static field.
                RALVENIXAdHelper._adbreakStartTime = default(DateTime);
            }
        }
    }
}
