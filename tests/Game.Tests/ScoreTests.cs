using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The stored rules the jobs rest on: coins and the bought-coin ledger, unlocks, stars and medal times.
    public class ScoreTests
    {
        [Fact]
        public void CoinBalanceStartsAtTheDefaultAndKeepsEveryChange()
        {
            using (new GameRun())
            {
                Assert.Equal(RALVENIXGameConstants.DefaultCoinBalance, ScoreManager.CoinBalance);
                ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.RoadSignsCoinsPenalty);
                ScoreManager.UpdateCoinBalance(250);
                PlayerPrefs.Reload();
                Assert.Equal(RALVENIXGameConstants.DefaultCoinBalance - RALVENIXGameConstants.RoadSignsCoinsPenalty + 250, ScoreManager.CoinBalance);

                P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_1);
                Assert.Equal(RALVENIXGameConstants.CoinPack_1, ScoreManager.GetCoinBalancePurchased());
            }
        }

        [Fact]
        public void OnlyTheFirstChapterAndLevelAreOpenUntilUnlocked()
        {
            using (new GameRun())
            {
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.Chapter1));
                Assert.False(ScoreManager.IsChapterUnlocked(GameMode.Chapter2));
                Assert.True(ScoreManager.IsLevelUnlocked(GameMode.Chapter1, 1));
                Assert.False(ScoreManager.IsLevelUnlocked(GameMode.Chapter1, 2));
                Assert.False(ScoreManager.IsLevelUnlocked(GameMode.Chapter2, 1));

                ScoreManager.UnlockChapter(GameMode.Chapter2);
                ScoreManager.UnlockLevel(GameMode.Chapter1, 2);
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.Chapter2));
                Assert.True(ScoreManager.IsLevelUnlocked(GameMode.Chapter2, 1));
                Assert.True(ScoreManager.IsLevelUnlocked(GameMode.Chapter1, 2));
                Assert.False(ScoreManager.IsLevelUnlocked(GameMode.Chapter2, 2));
            }
        }

        [Fact]
        public void StarsAreKeptPerChapterAndLevelUnderTheKeyTheLevelWrites()
        {
            using (new GameRun())
            {
                RALVENIXGameConstants.gameMode = GameMode.Chapter3;
                PlayerPrefs.SetInt(RALVENIXGameConstants.gameMode.ToString() + RALVENIXGameConstants.KEY_LEVELSTARS + 4, 2);
                Assert.Equal(2, ScoreManager.GetStarsFor(4));
                Assert.Equal(1, ScoreManager.GetCheckStatusFor(4));
                Assert.Equal(0, ScoreManager.GetStarsFor(5));
                RALVENIXGameConstants.gameMode = GameMode.Chapter1;
                Assert.Equal(0, ScoreManager.GetStarsFor(4));
            }
        }

        [Fact]
        public void MedalTimesComeFromTheBundledLevelTables()
        {
            using (GameRun game = new GameRun())
            {
                game.Player.Start();
                int gold = RALVENIXGameConstants.GetMedalTime(GameMode.Chapter1, MedalType.Gold, 1);
                int silver = RALVENIXGameConstants.GetMedalTime(GameMode.Chapter1, MedalType.Silver, 1);
                Assert.Equal(45, gold);
                Assert.True(silver > gold);
                Assert.True(RALVENIXGameConstants.GetMedalTime(GameMode.Chapter8, MedalType.Gold, 20) > gold);
            }
        }
    }
}
