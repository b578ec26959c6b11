using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs 12, 13 and 14: the result screen, the end screen and the rewards screen.
    public class ResultTests
    {
        const int LevelCoins = 95;

        // Home, then what a three-star win of Chapter1 level 1 leaves, as GameManager sets it before it loads the result screen.
        static GameRun Won(int starsBefore = 0, string server = null)
        {
            GameRun game = new GameRun(server);
            game.Player.Start();
            game.Run("wait 3.5", "call Intro.AcceptRALVENIXPrivayPolicy", "frames 2");
            RALVENIXGameConstants.gameMode = GameMode.Chapter1;
            RALVENIXGameConstants.currentLevelNumber = 1;
            RALVENIXGameConstants.nextLevelNumber = 2;
            RALVENIXGameConstants.didWinLevel = true;
            RALVENIXGameConstants.currentStarCount = 3;
            RALVENIXGameConstants.totalStarCount = starsBefore + 3;
            RALVENIXGameConstants.levelBonusCoins = 50;
            RALVENIXGameConstants.rewardCoins = LevelCoins - 50;
            ScoreManager.UpdateCoinBalance(LevelCoins);
            game.Run("load InterimScreen", "wait 1");
            return game;
        }

        static int CarBonus
        {
            get { return CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.CurrentCar)._CarBonus; }
        }

        [Fact]
        public void ResultScreenShowsCaptionCoinsAndDoublesThemByVideo()
        {
            using (GameRun game = Won(0, Server.GameServer.Start()))
            {
                Assert.Equal("SUPERB!", InterimScreen.instance.captionText.text);
                Assert.Equal((LevelCoins + CarBonus).ToString(), InterimScreen.instance.CoinsEarnedText.text);
                Assert.Equal("LVL 1", Host.Player.Named("CalculateXP").GetComponent<CalculateXP>().XPLevelText.text);
                int balance = ScoreManager.CoinBalance;
                game.Run("call double_coins_video.Press", "frames 5");
                Assert.Equal(balance + LevelCoins + CarBonus, ScoreManager.CoinBalance);
                Assert.Equal((2 * (LevelCoins + CarBonus)).ToString(), InterimScreen.instance.CoinsEarnedText.text);
            }
        }

        [Fact]
        public void ALevelUpShowsTheXpPanelAndPaysItsBonus()
        {
            using (GameRun game = Won(9))
            {
                Assert.True(InterimScreenXPManager._inst.XPPanel.activeSelf);
                int bonus = (int)((LevelCoins + CarBonus) * RALVENIXGameConstants.XPBonusMultiplier / 10f) * 10;
                Assert.Equal(bonus.ToString(), InterimScreenXPManager._inst.BonusCoinsText.text);
                int balance = ScoreManager.CoinBalance;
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
                game.Run("call InterimScreen.Replay", "wait 0.5");
                Assert.Equal(Resources.Load<ChapterConfig>("Chapter1").GetCityScene(1), SceneManager.GetActiveScene().name);
                Assert.True(SceneManager.GetSceneByName("Chapter1_Level_1").isLoaded);
            }
            using (GameRun game = Won())
            {
                ScoreManager.UnlockLevel(GameMode.Chapter1, 2);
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
                game.Run("call InterimScreen.ShowEndScreen", "frames 2", "wait 3.5");
                Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
                CalculateXP xp = Host.Player.Named("CalculateXP").GetComponent<CalculateXP>();
                Assert.Equal("LVL 1", xp.XPLevelText.text);
                Assert.Equal(0.3f, xp.XPFillSlider.fillAmount, 2);
                Assert.Equal(CarDynamicData.GetCarFuel(RALVENIXGameConstants.CurrentCar), GameOver._inst.carFuel.Value);
                game.Run("call GameOver.Home", "frames 2");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void ARewardBoxPaysOnceAndTheGiftWaitsForItsInterval()
        {
            using (GameRun game = Won())
            {
                Assert.True(RewardSystem.instance.isRewardAvailable);
                game.Run("load Rewards", "frames 2");
                int balance = ScoreManager.CoinBalance;
                RewardBox box = Host.Player.Named("RewardBox2").GetComponent<RewardBox>();
                game.Run("call RewardBox2.Press", "call RewardBox1.Press", "frames 1");
                Assert.Equal(balance + box.coins, ScoreManager.CoinBalance);
                Assert.False(RewardSystem.instance.isRewardAvailable);
                float interval = RALVENIXGameConstants.RewardInterval;
                RALVENIXGameConstants.RewardInterval = 0;
                Assert.True(RewardSystem.instance.isRewardAvailable);
                RALVENIXGameConstants.RewardInterval = interval;
            }
        }
    }
}
