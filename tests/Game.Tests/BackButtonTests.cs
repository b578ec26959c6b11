/*
 * Drives one game run through a chain of Escape presses and checks, after each, which popup closed
 * and which scene is active. Popups close first, then screens step back one at a time. The chain
 * passes through free drive, the chapter unlock popup, settings with its tutorials, the garage
 * with its store, and a GameOver scene. Each step starts from the state the previous one left, so
 * the order of the Run calls is part of the test.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Job 25: Android's back button closes the open popup, or goes back, screen by screen.
    public class BackButtonTests
    {
        [Fact]
        public void BackClosesPopupsFirstThenLeavesTheScreen()
        {
            // The using block disposes the run even when an assertion throws part way through the
            // chain.
            using (GameRun game = new GameRun())
            {
                game.Home();
                // Escape straight after DriveNow must leave the no-internet popup closed, whatever
                // DriveNow showed.
                game.Run("call FreeDriveLevel.DriveNow", "key Escape");
                Assert.False(PopupScript.instance.noInternetPopup.activeSelf);
                // Selecting chapter index 1 and running the locked check opens the unlock popup,
                // and the extra frame lets it become active.
                game.Run("call ChapterSelect.SelectChapter 1", "call ChapterLockedTrigger.CheckChapterStatus", "frames 1");
                Assert.True(ChapterUnlockPopup.Instance.PopUp.activeSelf);
                game.Run("key Escape");
                Assert.False(ChapterUnlockPopup.Instance.PopUp.activeSelf);
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                // The tutorials sit inside settings, so this Escape closes only them and the
                // Settings scene stays loaded.
                game.Run("call ChapterSelect.OpenSettings", "frames 1", "call Settings.ShowTutorials", "key Escape");
                Assert.True(SceneManager.GetSceneByName("Settings").isLoaded);
                game.Run("key Escape", "frames 1");
                Assert.False(SceneManager.GetSceneByName("Settings").isLoaded);
                // The store opens over the garage, so Escape unloads Store while Garage stays the
                // active scene.
                game.Run("call LevelSelect.OpenGarageForRequiredCarLevel", "wait 1", "call BaseGarage.OpenStore", "frames 1", "key Escape", "frames 1");
                Assert.False(SceneManager.GetSceneByName("Store").isLoaded);
                Assert.Equal("Garage", SceneManager.GetActiveScene().name);
                game.Run("key Escape", "frames 1");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                game.Run("key Escape", "frames 1");
                Assert.Equal("Intro", SceneManager.GetActiveScene().name);

                // GameOver is loaded by name, not reached by playing. Its first Escape closes the
                // fuel panel and keeps the scene, and the second returns to ChapterLevelSelect
                // rather than Intro.
                game.Run("load GameOver", "frames 1", "call GameOver.ToggleFuelPanel", "key Escape");
                Assert.False(GameOver._inst.fuelRefillPanel.activeSelf);
                Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
                game.Run("key Escape", "frames 1");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
            }
        }
    }
}
