/*
 * Checks the start-up path from a fresh GameRun: the Intro scene, the consent popup, the back
 * button on the intro and the offline no-internet popup. Each test calls Player.Start directly
 * instead of going home. A wait of 3.5 seconds is long enough for the intro to pass on to consent
 * or home. The first test then resets the scene manager and starts again to show that accepted
 * consent is remembered.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstRunAsksForConsentAndALaterRunGoesHomeByItself()
        {
            using (GameRun game = new GameRun())
            {
                game.Player.Start();
                // Eleven cars are expected to be loaded at start.
                Assert.Equal(11, CarDynamicData.carDynamicData.DynamicCars.Length);
                game.Run("wait 3.5");
                // On a first run the intro waits on the consent popup and does not go home.
                Assert.True(game.Active("RALVENIXConsentPopUp"));
                Assert.Equal("Intro", SceneManager.GetActiveScene().name);
                game.Run("call AcceptButton.Press", "frames 2");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                // Accepting consent starts the analytics session.
                Assert.True(game.Printed("GoogleAnalytics: StartSession"));
                // Back from home shows the intro again and goes home by itself: still one session.
                game.Run("key Escape", "frames 2", "wait 3.5");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                // Passing back through the intro does not start a second session.
                Assert.Equal(1, RALVENIXGameConstants.SessionCounter);

                // Resets the scenes while keeping the stored state, so the second start acts as a
                // later launch and skips consent.
                SceneManager.Reset();
                game.Player.Start();
                game.Run("wait 3.5");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                Assert.DoesNotContain("Exception", game.Output.ToString());
            }
        }

        [Fact]
        public void BackOnIntroOpensTheExitPanelWithItsBanner()
        {
            using (GameRun game = new GameRun())
            {
                game.Player.Start();
                game.Run("key Escape");
                Assert.True(game.Active("exitGamePanel"));
                // The exit panel creates its banner when it opens.
                Assert.True(game.Printed("MoPub: CreateBanner"));
                game.Run("call NoButton.Press");
                Assert.False(game.Active("exitGamePanel"));
                // No only closes the panel. Quit is set only by Yes below.
                Assert.False(game.Player.Quit);
                game.Run("key Escape", "call YesButton.Press");
                Assert.True(game.Player.Quit);
            }
        }

        [Fact]
        public void OfflineTheNoInternetPopupShowsItsMessageAndHides()
        {
            using (GameRun game = new GameRun())
            {
                game.Player.Start();
                // Consent is accepted by calling the intro method directly, and then free drive is
                // tried while offline.
                game.Run("wait 3.5", "call Intro.AcceptRALVENIXPrivayPolicy", "frames 2", "call FreeDriveLevel.DriveNow");
                Text message = PopupScript.instance.messageText;
                Assert.True(message.gameObject.activeInHierarchy);
                Assert.Equal(RALVENIXGameConstants.NoInternetText, message.text);
                game.Run("call NoInternetPopup.HidePopup");
                Assert.False(message.gameObject.activeInHierarchy);
                // Hiding the popup leaves the player on the home scene.
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
            }
        }
    }
}
