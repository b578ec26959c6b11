/*
 * Covers the ways from the home scene into play: unlocking a chapter by XP, by coins or through
 * the store, unlocking free drive by videos, and starting a level, which loads several scenes
 * together. Each test sets static XP, coin or unlock state directly and then presses the home
 * buttons through the run. SelectChapter takes a zero-based index, so 1 is Chapter2, 2 is
 * Chapter3, 7 is Chapter8 and 8 is free drive. Results are read from ScoreManager, the loaded
 * scenes and the run's output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Jobs 4, 5 and 6: unlock a chapter, unlock and start free drive, start a level.
    public class UnlockTests
    {
        /// <summary>
        /// Builds a run, offline unless a server is given, and takes it to the home scene. The
        /// caller disposes it.
        /// </summary>
        static GameRun Home(string server = null)
        {
            GameRun game = new GameRun(server);
            game.Home();
            return game;
        }

        [Fact]
        public void ALockedChapterUnlocksByXpByCoinsOrSendsToTheStore()
        {
            using (GameRun game = Home())
            {
                // The popup's buttons hide with it.
                Assert.False(game.Active("TryNowButton") || game.Active("LaterButton"));
                // XP is set to exactly the Chapter2 threshold, so an amount equal to the threshold
                // must be enough.
                RALVENIXGameConstants.totalXPCount = ScoreManager.ChapterUnlockXP(GameMode.Chapter2);
                // The pages hidden and shown again before the unlock: the unlocked chapter's overlay still goes.
                GameObject pages = Host.Player.Named("Chapters");
                pages.SetActive(false);
                pages.SetActive(true);
                game.Run("call ChapterSelect.SelectChapter 1", "call ChapterLockedTrigger.CheckChapterStatus", "frames 1");
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.Chapter2));
                // Child 1 of the pages is Chapter2, and its locked overlay is hidden.
                Assert.False(pages.transform.GetChild(1).Find("ChapterLockedTrigger").gameObject.activeSelf);
                Assert.True(CarDynamicData.IsCarUnlocked(Resources.Load<ChapterConfig>("Chapter2").DefaultVehiclePrefab.name));
                // An XP unlock costs no coins, so the balance stays at its default.
                Assert.Equal(RALVENIXGameConstants.DefaultCoinBalance, ScoreManager.CoinBalance);
                game.Run("call okButton.Press");
                Assert.False(ChapterUnlockPopup.Instance.PopUp.activeSelf);

                // Adds exactly the Chapter3 price, so the unlock below spends all of the added
                // coins.
                int price = ScoreManager.ChapterUnlockCoins(GameMode.Chapter3);
                ScoreManager.UpdateCoinBalance(price);
                int balance = ScoreManager.CoinBalance;
                // Each popup in the same visit to home.
                game.Run("call ChapterSelect.SelectChapter 2", "call ChapterLockedTrigger.CheckChapterStatus", "call TryNowButton.Press", "frames 1");
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.Chapter3));
                Assert.Equal(balance - price, ScoreManager.CoinBalance);

                // Chapter8 is out of reach. Later hides the popup, and a second check opens it
                // again with the try-now label.
                game.Run("call ChapterSelect.SelectChapter 7", "call ChapterLockedTrigger.CheckChapterStatus", "call LaterButton.Press");
                Assert.False(game.Active("TryNowButton"));
                game.Run("call ChapterLockedTrigger.CheckChapterStatus");
                Assert.Equal(ChapterUnlockPopup.Instance.lTrynowLabel, ChapterUnlockPopup.Instance.TryNowButton.GetComponentInChildren<UnityEngine.UI.Text>().text);
                // Without enough XP or coins, try now opens the store and leaves the chapter
                // locked.
                game.Run("call TryNowButton.Press", "frames 1");
                Assert.False(ScoreManager.IsChapterUnlocked(GameMode.Chapter8));
                Assert.True(SceneManager.GetSceneByName("Store").isLoaded);
                Assert.DoesNotContain("Exception", game.Output.ToString());
            }
        }
    

        [Fact]
        public void FreeDriveUnlocksAfterItsVideosAndDriveNowLoadsItsScenes()
        {
            using (GameRun game = Home(Server.GameServer.Start()))
            {
                // The locked free drive's check shows its popup once.
                game.Run("call ChapterSelect.SelectChapter 8", "call FreeDriveLockedTrigger.CheckChapterStatus", "call LaterButton.Press");
                // The locked free-drive popup is logged exactly once for one check.
                Assert.Single(Regex.Matches(game.Output.ToString(), "Locked popup FREE_DRIVE"));
                int videos = RALVENIXGameConstants.FreeDriveUnlockVideoCounter;
                // Before each of the FreeDriveUnlockVideoCounter videos free drive is still
                // locked, so only the last video unlocks it.
                for (int i = 0; i < videos; i++)
                {
                    Assert.False(ScoreManager.IsChapterUnlocked(GameMode.FREE_DRIVE));
                    game.Run("call WatchVideoButton.Press", "frames 5");
                }
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.FREE_DRIVE));

                game.Run("call DriveNowButton.Press", "wait 0.5");
                // The city scene becomes active, and the other free-drive scenes load alongside
                // it.
                Assert.Equal("City1_Day", SceneManager.GetActiveScene().name);
                foreach (string scene in new[] { "City2_Day", "SubwayScene_Day", "FreeDrive_Day_S1", "ITS_FreeDrive" })
                {
                    Assert.True(SceneManager.GetSceneByName(scene).isLoaded, scene);
                }
                // ITS_FreeDrive is loaded only once, not duplicated.
                Assert.Single(Enumerable.Range(0, SceneManager.sceneCount), i => SceneManager.GetSceneAt(i).name == "ITS_FreeDrive");
                Assert.Equal(GameMode.FREE_DRIVE, RALVENIXGameConstants.gameMode);
            }
        }

        [Fact]
        public void ALevelButtonLoadsItsChapterScenesAndOfflineStopsPastTheGracePlays()
        {
            using (GameRun game = Home())
            {
                ScoreManager.UnlockChapter(GameMode.Chapter2);
                // Chapter2 is opened, and a level one past Grace_plays is started while offline.
                // The popup and grace message show, and no loading starts.
                game.Run("call ChapterSelect.SelectChapter 1", "call Level1.Press", "call LevelSelect.StartLevel " + (RALVENIXGameConstants.Grace_plays + 1), "frames 1");
                Assert.True(PopupScript.instance.noInternetPopup.activeSelf);
                Assert.True(game.Active("GracePlayMessage"));
                Assert.False(SceneManager.GetSceneByName("Loading").isLoaded);

                // Level 1 of Chapter1 is within the grace plays and begins loading.
                game.Run("call ChapterSelect.SelectChapter 0", "call Level1.Press", "frames 1");
                Assert.True(SceneManager.GetSceneByName("Loading").isLoaded);
                game.Run("wait 0.5");
                ChapterConfig config = Resources.Load<ChapterConfig>("Chapter1");
                // The level's city scene is active, with its level scene and special scene loaded.
                Assert.Equal(config.GetCityScene(1), SceneManager.GetActiveScene().name);
                Assert.True(SceneManager.GetSceneByName("Chapter1_Level_1").isLoaded);
                Assert.True(SceneManager.GetSceneByName(config.GetSpecialScene(1)).isLoaded);
                Assert.Equal(1, RALVENIXGameConstants.currentLevelNumber);

                // Home again, the car-unlocked popup's confirm starts the current level.
                game.Run("touch", "call UIManager._Pause", "frames 1", "call Pause.Home", "call Pause.Yes", "frames 2");
                Assert.False(SceneManager.GetSceneByName("Chapter1_Level_1").isLoaded);
                // The car-unlocked confirm restarts the current level, so its scene loads again.
                game.Run("call LevelSelect.LevelCarUnlockedPanelPopup", "wait 0.5");
                Assert.True(SceneManager.GetSceneByName("Chapter1_Level_1").isLoaded);
            }
        }
    }
}
