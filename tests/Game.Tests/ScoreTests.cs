/*
 * Checks stored rules straight from a fresh GameRun without going home: which chapters and levels
 * start unlocked, and the medal times loaded from the level tables the game ships with.
 */
using Xunit;

namespace Game.Tests
{
    // The stored rules the jobs rest on: unlocks and medal times.
    public class ScoreTests
    {
        [Fact]
        public void OnlyTheFirstChapterAndLevelAreOpenUntilUnlocked()
        {
            // A fresh run has only chapter 1 and its level 1 open.
            using (new GameRun())
            {
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.Chapter1));
                Assert.False(ScoreManager.IsChapterUnlocked(GameMode.Chapter2));
                Assert.True(ScoreManager.IsLevelUnlocked(GameMode.Chapter1, 1));
                Assert.False(ScoreManager.IsLevelUnlocked(GameMode.Chapter1, 2));
                Assert.False(ScoreManager.IsLevelUnlocked(GameMode.Chapter2, 1));
            }
        }

        [Fact]
        public void MedalTimesComeFromTheBundledLevelTables()
        {
            using (GameRun game = new GameRun())
            {
                // Starting the player loads the bundled tables that GetMedalTime reads; level 1's
                // gold time of 45 matches the offline home test.
                game.Player.Start();
                int gold = RALVENIXGameConstants.GetMedalTime(GameMode.Chapter1, MedalType.Gold, 1);
                int silver = RALVENIXGameConstants.GetMedalTime(GameMode.Chapter1, MedalType.Silver, 1);
                Assert.Equal(45, gold);
                Assert.True(silver > gold);
                // A late level's gold time is longer than level 1's.
                Assert.True(RALVENIXGameConstants.GetMedalTime(GameMode.Chapter8, MedalType.Gold, 20) > gold);
            }
        }
    }
}
