/*
 * Wins level 1 of chapter 1 by play, then works the screens that follow: the result screen with
 * its caption, coins, XP and offers, the level-up panel, replay and next level, the game-over end
 * screen and the reward boxes. Won starts a run and Win plays whatever level is in progress, so a
 * test can win again after a replay. LevelCoins and CarBonus rebuild the expected payout from the
 * stored level table and the current car's data. Most coin checks compare the balance read before
 * an action with the balance after it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs 12, 13 and 14: the result screen, the end screen and the rewards screen.
    public class ResultTests
    {
        // Home, then level 1 of chapter 1 started from its button and won by play.
        internal static GameRun Won(string server = null)
        {
            GameRun game = new GameRun(server);
            game.Home();
            // No tap is given here; Win gives it, so Win also serves a replayed level.
            game.Run("call Level1.Press", "wait 1");
            return Win(game);
        }

        // The level in play won: the first tap, both spots, and the result screen up.
        static GameRun Win(GameRun game)
        {
            game.Run("touch");
            LevelTests.Park(game, "Parking1");
            game.Run("wait 2");
            LevelTests.Park(game, "Parking2");
            // Three seconds after the last spot the result screen is up.
            game.Run("wait 3");
            return game;
        }

        // What the level pays for three stars, from the level table the game stored.
        static int LevelCoins
        {
            // Index 0 of each table is level 1; e.g. star payments of 10, 20 and 30 and a bonus of
            // 5 give 65.
            get { return new[] { "_star_1", "_star_2", "_star_3", "_bonus" }.Sum(table => PlayerPrefsX.GetIntArray("Chapter1" + table)[0]); }
        }

        static int CarBonus
        {
            // The current car's bonus from the sorted car data; Find returns null when the car is
            // missing, and reading its bonus then throws.
            get { return CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.CurrentCar)._CarBonus; }
        }

        [Fact]
        public void ResultScreenShowsCaptionCoinsAndTheServersOffersAndDoublesTheCoinsByVideo()
        {
            using (GameRun game = Won(Server.GameServer.Start()))
            {
                Assert.Equal("SUPERB!", InterimScreen.instance.captionText.text);
                // The coins shown are the level's pay plus the car's bonus.
                Assert.Equal((LevelCoins + CarBonus).ToString(), InterimScreen.instance.CoinsEarnedText.text);
                Assert.Equal("LVL 1", Host.Player.Named("CalculateXP").GetComponent<CalculateXP>().XPLevelText.text);
                // The server's upsell order offers its car first; the car's button answers unpaid.
                Assert.True(game.Active("individualCarPromo"));
                game.Run("call individualBusBuyBtn.Press", "frames 2");
                Assert.True(game.Printed("purchaseNonconsumableProduct com.example.drivinggame.celebritybus_02 -> unpaid"));
                Assert.False(CarDynamicData.IsCarUnlocked("CelebrityBus_02"));
                int balance = ScoreManager.CoinBalance;
                // The video pays the same amount again, so the balance gains it once more and the
                // text shows double.
                game.Run("call double_coins_video.Press", "frames 5");
                Assert.Equal(balance + LevelCoins + CarBonus, ScoreManager.CoinBalance);
                Assert.Equal((2 * (LevelCoins + CarBonus)).ToString(), InterimScreen.instance.CoinsEarnedText.text);
                // No revive popup is reported after a win without crashes.
                Assert.False(game.Printed("revive_popup_shown"));
                // The next win offers the order's coin pack; its tile answers unpaid.
                game.Run("call ReplayButton.Press", "wait 1");
                Win(game);
                Assert.True(game.Active("coin_pack_2_popup"));
                balance = ScoreManager.CoinBalance;
                game.Run("call coin_pack_2.Press", "frames 2");
                Assert.True(game.Printed("purchaseConsumableProduct com.example.drivinggame.coin_pack_2 -> unpaid"));
                // An unpaid purchase leaves the balance unchanged.
                Assert.Equal(balance, ScoreManager.CoinBalance);
            }
        }

        [Fact]
        public void ALevelUpShowsTheXpPanelAndPaysItsBonus()
        {
            using (GameRun game = Won())
            {
                // Each three-star win is 0.3 XP: the fourth reaches level 2.
                for (int i = 0; i < 3; i++)
                {
                    game.Run("call ReplayButton.Press", "wait 1");
                    Win(game);
                }
                Assert.True(InterimScreenXPManager._inst.XPPanel.activeSelf);
                // The bonus is the payout times the multiplier, cut down to a multiple of ten: 65
                // coins at 2.0 give 130, then 13, then 130; at 1.5 they give 97.5, then 9, then
                // 90.
                int bonus = (int)((LevelCoins + CarBonus) * RALVENIXGameConstants.XPBonusMultiplier / 10f) * 10;
                Assert.Equal(bonus.ToString(), InterimScreenXPManager._inst.BonusCoinsText.text);
                int balance = ScoreManager.CoinBalance;
                // GiveBonus pays the bonus, and the panel closes within the wait.
                game.Run("call InterimScreenXPManager.GiveBonus", "wait 3.5");
                Assert.Equal(balance + bonus, ScoreManager.CoinBalance);
                Assert.False(InterimScreenXPManager._inst.XPPanel.activeSelf);
            }
        }

        [Fact]
        public void ReplayRestartsTheLevelAndNextGoesThroughTheGarageToTheNextLevel()
        {
            using (GameRun game = Won())
            {
                // Before the replay: coins this win takes just past chapter 2's price, and an empty tank.
                Prime31.P31Prefs.SetInt("RALVENIX_CoinBalance", ScoreManager.ChapterUnlockCoins(GameMode.Chapter2) + RALVENIXGameConstants.FuelRefillCoins / 2 - LevelCoins - CarBonus);
                PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_CAR_FUEL + RALVENIXGameConstants.CurrentCar, 0);
                game.Run("call InterimScreen.Replay", "wait 0.5");
                // The city scene is active and the level scene is loaded beside it.
                Assert.Equal(Resources.Load<ChapterConfig>("Chapter1").GetCityScene(1), SceneManager.GetActiveScene().name);
                Assert.True(SceneManager.GetSceneByName("Chapter1_Level_1").isLoaded);
                // The chapter offer, then fuel bought with its coins: the offer no longer unlocks the chapter.
                Win(game.Run("wait 0.5")).Run("call fuelAddButton.Press", "call fuelRefillCoinsBtn.Press", "call unlockChapterBtn.Press");
                Assert.False(ScoreManager.IsChapterUnlocked(GameMode.Chapter2));
                Assert.Equal(ScoreManager.ChapterUnlockCoins(GameMode.Chapter2) - RALVENIXGameConstants.FuelRefillCoins / 2, ScoreManager.CoinBalance);
            }
            using (GameRun game = Won())
            {
                // Next passes through the garage, and selecting the car starts level 2.
                game.Run("call InterimScreen.NextLevel", "wait 1");
                Assert.Equal("Garage", SceneManager.GetActiveScene().name);
                game.Run("call BaseGarage.SelectCar", "wait 0.5");
                Assert.True(SceneManager.GetSceneByName("Chapter1_Level_2").isLoaded);
            }
        }

        [Fact]
        public void EndScreenShowsTheXpBarAndGoesHome()
        {
            using (GameRun game = Won())
            {
                // The end screen loads the game-over scene once its wait has passed.
                game.Run("call InterimScreen.ShowEndScreen", "frames 2", "wait 3.5");
                Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
                CalculateXP xp = Host.Player.Named("CalculateXP").GetComponent<CalculateXP>();
                Assert.Equal("LVL 1", xp.XPLevelText.text);
                // One three-star win fills 0.3 of the bar, compared to two decimal places.
                Assert.Equal(0.3f, xp.XPFillSlider.fillAmount, 2);
                // The fuel meter shows the car's stored fuel, and the refill panel shows the
                // refill price.
                Assert.Equal(CarDynamicData.GetCarFuel(RALVENIXGameConstants.CurrentCar), GameOver._inst.carFuel.Value);
                game.Run("call GameOver.ToggleFuelPanel");
                Assert.True(GameOver._inst.fuelRefillPanel.activeSelf);
                Assert.Equal(RALVENIXGameConstants.FuelRefillCoins.ToString(), GameOver._inst.fuelRefillCoins.text);
                game.Run("call GameOver.Home", "frames 2");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void ARewardBoxPaysOnceDoublesByVideoAndTheGiftWaitsForItsInterval()
        {
            using (GameRun game = Won(Server.GameServer.Start()))
            {
                // An online win offers the free gift; collecting it opens the reward boxes.
                Assert.True(InterimScreen.instance.FreeGiftPopup.activeSelf);
                game.Run("call FreeGiftCollectButton.Press", "frames 2");
                int balance = ScoreManager.CoinBalance;
                RewardBox box = Host.Player.Named("RewardBox2").GetComponent<RewardBox>();
                // Two boxes pressed in the same frame pay only the first one, box 2.
                game.Run("call RewardBox2.Press", "call RewardBox1.Press", "frames 1");
                Assert.Equal(balance + box.coins, ScoreManager.CoinBalance);
                Assert.Equal(box.coins.ToString(), RewardInterface.instance.collectedCoinsText.text);
                game.Run("call doubleCoinsButton.Press", "frames 5");
                Assert.Equal(balance + 2 * box.coins, ScoreManager.CoinBalance);

                // Going back and opening the gift again shows the timer, because the interval has
                // not yet passed.
                game.Run("call RewardInterface.Goback", "frames 2", "call FreeGiftCollectButton.Press", "frames 2");
                Assert.True(RewardInterface.instance.timerScreen.activeSelf);
                float interval = RALVENIXGameConstants.RewardInterval;
                // With the interval at zero a reward is available at once; the value is put back
                // for later tests.
                RALVENIXGameConstants.RewardInterval = 0;
                Assert.True(RewardSystem.instance.isRewardAvailable);
                RALVENIXGameConstants.RewardInterval = interval;
            }
        }
    }
}
