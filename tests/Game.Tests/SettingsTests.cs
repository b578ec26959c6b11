/*
 * Drives the game through a scripted GameRun to check the settings scene, the profile screen, the
 * feedback form and the cheat and reset buttons. Each test sends the run command strings such as
 * "call X.Method", "frames n" and "wait s", then asserts on scene objects, static game state and
 * the run's printed output. Restart shows that a value was stored and not just held in memory. The
 * feedback test polls the server's post log because the post may land there later than the frame
 * steps.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Jobs 17, 18, 19 and 28: settings, profile, feedback, cheats and reset.
    public class SettingsTests
    {
        /// <summary>
        /// Builds a run, pointed at the given server or at none, and takes it to the home scene.
        /// The caller owns the run and must dispose it. Without a server the links below show the
        /// no-internet popup.
        /// </summary>
        static GameRun Home(string server = null)
        {
            GameRun game = new GameRun(server);
            game.Home();
            return game;
        }

        [Fact]
        public void EachSettingIsKeptAfterARestartAndReadBack()
        {
            using (GameRun game = Home())
            {
                // Counts raises of the static SettingsButton.buttonUpdateEvent while the settings
                // are changed.
                int updates = 0;
                System.Action count = () => updates++;
                SettingsButton.buttonUpdateEvent += count;
                game.Run("call ChapterSelect.OpenSettings", "frames 2", "call Settings.ShowInstructorSelect True", "frames 1");
                // Before any choice, no instructor tick is shown.
                Assert.DoesNotContain(Object.FindObjectOfType<SelectInstructor>().Chosen_CharacterTick, tick => tick.activeSelf);
                game.Run("call SelectInstructor.SelectCharacter 3", "call ContinueCharacterSelection.Press", "call musicSlider.set_value 3", "call ControlPanelButton.Press", "frames 1",
                    "call tiltSensitivitySlider.set_value 4", "call ABSToggle.set_isOn False", "call flipControlsToggle.set_isOn False",
                    "call Settings.SelectButtonsRight", "call Settings.MaultransmissionBtn");
                // Music slider value 3 is expected to give an audio volume of 0.5.
                Assert.Equal(0.5f, Object.FindObjectOfType<ControlMusic>().GetComponent<AudioSource>().volume);
                // The ABS slider (Inverse) opens at the other side of the dragfactor.
                Assert.Equal(1f - CarDynamicData.carDynamicData.dragfactor, Player.Named("ABSDragSlider").GetComponent<Slider>().value, 3);
                // The first GoBack leaves the control panel. MuteMusic runs on the main page, and
                // the second GoBack closes the settings scene, which the frame lets unload.
                game.Run("call Settings.GoBack", "call Settings.MuteMusic", "call Settings.GoBack", "frames 1");
                // The handler is removed before the assertions, so the static event does not keep
                // this closure alive for later tests.
                SettingsButton.buttonUpdateEvent -= count;
                // Only a lower bound is checked, because several of the calls above may each raise
                // the event.
                Assert.True(updates >= 3);
                Assert.False(SceneManager.GetSceneByName("Settings").isLoaded);

                // After a restart everything below must come from stored values, so each setting
                // made before the restart is read back here.
                game.Restart().Run("call ChapterSelect.OpenSettings", "frames 2", "call ControlPanelButton.Press", "frames 1");
                Settings settings = Settings.settings;
                Assert.False(settings.flipControlsToggle.isOn);
                // SelectButtonsRight and MaultransmissionBtn from before the restart show as a
                // non-interactable Touch and an active Manual_on.
                Assert.False(settings.Touch.interactable);
                Assert.True(settings.Manual_on.activeSelf);
                Assert.Equal(4, settings.tiltSensitivitySlider.value);
                Assert.Equal(3, settings.musicSlider.value);
                // Mute survives the restart on its own: the slider still reads 3 while the sprite
                // is the mute one and the volume is 0.
                Assert.Equal(settings.audioMuteButton, settings.musicButton.image.sprite);
                Assert.Equal(0, Object.FindObjectOfType<ControlMusic>().GetComponent<AudioSource>().volume);
                Assert.False(Object.FindObjectOfType<ABSToggle>().GetComponent<Toggle>().isOn);
                game.Run("call Settings.ShowInstructorSelect True", "frames 1");
                // Index 3 is the character chosen with SelectCharacter 3 before the restart.
                Assert.True(Object.FindObjectOfType<SelectInstructor>().Chosen_CharacterTick[3].activeSelf);
                // Any exception logged during either run fails the test.
                Assert.DoesNotContain("Exception", game.Output.ToString());
            }
        }

        // Tutorial pages step and stop at the ends; offline the links show the no-internet popup; restore finds nothing.
        [Fact]
        public void TutorialPagesLinksAndRestore()
        {
            using (GameRun game = Home())
            {
                // Four next presses: the asserts show the run ends on page 3 with next disabled,
                // so stepping stops at the last page rather than wrapping to page 0.
                game.Run("call ChapterSelect.OpenSettings", "frames 2", "call TutorialPanelButton.Press", "call nextButton.Press", "call nextButton.Press", "call nextButton.Press", "call nextButton.Press");
                Tutorials tutorials = Object.FindObjectOfType<Tutorials>();
                Assert.True(tutorials.tutorialPages[3].activeSelf);
                Assert.False(tutorials.tutorialPages[0].activeSelf);
                Assert.False(tutorials.nextButton.interactable);

                game.Run("call Settings.OpenPrivacyPolicy", "frames 1");
                Assert.True(PopupScript.instance.noInternetPopup.activeSelf);
                // Offline the link only raises the popup, and no URL is opened.
                Assert.False(game.Printed("OpenURL"));

                game.Run("call Settings.RestorePurchases", "frames 1");
                // The restore reports a count of 0, and no pack becomes purchased.
                Assert.True(game.Printed("Restoring.. 0"));
                Assert.DoesNotContain(G2WIAPHelper.instance.Store_IAPPacks, p => p.IsPurchased);
            }
        }

        [Fact]
        public void TheProfileNameIsKeptAndTheStatsShow()
        {
            // Starts from a run that has already won one level.
            using (GameRun game = ResultTests.Won())
            {
                // One level won, then its replay lost by crashes, and home from the end screen.
                game.Run("call ReplayButton.Press", "wait 1", "touch", "hit Wall Bus_01(Clone)", "wait 1.5", "hit Wall Bus_01(Clone)", "wait 1.5", "hit Wall Bus_01(Clone)", "frames 3", "call UIManager.NoThanksOnRevive", "frames 3",
                    "call GameOver.Home", "wait 1", "call usernameInput.set_text Ann", "call usernameInput.DeactivateInputField");

                // The name and stats below are read after a restart, so they must have been
                // stored.
                game.Restart();
                ProfileUI profile = Object.FindObjectOfType<ProfileUI>();
                Assert.Equal("Ann", profile.usernameInput.text);
                // One win and one loss out of two plays give 50%.
                Assert.Equal("50%", profile.WinPercentage.text);
                Assert.Equal("1", profile.CarsOwned.text);
            }
        }

        [Fact]
        public void TheFeedbackFormReachesTheServerAndAnEmptyOneIsRefused()
        {
            using (GameRun game = ResultTests.Won(Server.GameServer.Start()))
            {
                // Submitting an empty text is refused, so the panel stays open.
                game.Run("call InterimScreen.ShowEndScreen", "frames 2", "call GameOver.OpenFeedback", "call FeedbackText.set_text \"\"", "frames 1", "call SubmitButton.Press", "frames 1");
                Assert.True(game.Active("FeedbackPanel"));

                // Age value 2 is sent as the 13-16 age group, as the post check below shows.
                game.Run("call age.set_value 2", "call FeedbackText.set_text \"Nice game\"", "frames 1", "call SubmitButton.Press", "frames 2");
                Assert.False(game.Active("FeedbackPanel"));
                Assert.True(game.Printed("SUCCESS"));
                // A successful submit clears the text field.
                Assert.Empty(FeedbackScript.feedbackScript.feedbackText.text);
                string log = string.Empty;
                // Polls the post log up to 50 times with 100 ms between tries, so about 5 seconds,
                // and stops once a feedback line appears.
                for (int i = 0; i < 50 && !log.Contains("feedback"); i++)
                {
                    System.Threading.Thread.Sleep(100);
                    log = File.Exists(Server.GameServer.PostLog) ? File.ReadAllText(Server.GameServer.PostLog) : string.Empty;
                }
                // Single throws if there is no feedback line or more than one, so a double submit
                // also fails.
                string post = log.Split('\n').Single(l => l.Contains("feedback"));
                Assert.Contains("feedback=Nice", post);
                Assert.Contains("age_group=13-16", post);
                Assert.Contains("game_id=" + RALVENIXGameConstants.game_Id, post);
            }
        }

        [Fact]
        public void TheCheatButtonIsOffInTheGameAndOnceATestTurnsCheatsOnItUnlocksAllAndTheResetRelocks()
        {
            using (GameRun game = Home())
            {
                game.Run("call ChapterSelect.OpenSettings", "frames 2");
                // In a normal run the cheat button is hidden.
                Assert.False(game.Active("CheatButton"));

                // The test shows the button and sets the flag itself, so the presses below reach
                // CheatMode.
                Player.Named("CheatButton").SetActive(true);
                RALVENIXGameConstants.CheatModeEnabled = true;
                // CheatHitCount presses are not enough. The asserts show that the unlock comes on
                // the next press.
                for (int i = 0; i < RALVENIXGameConstants.CheatHitCount; i++)
                {
                    game.Run("call CheatButton.CheatMode");
                }
                Assert.False(ScoreManager.IsChapterUnlocked(GameMode.Chapter8));
                game.Run("call CheatButton.CheatMode");
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.Chapter8));
                Assert.True(ScoreManager.IsLevelUnlocked(GameMode.Chapter8, 20));
                Assert.True(ScoreManager.IsChapterUnlocked(GameMode.FREE_DRIVE));
                // Takes the last car in the list as a sample of a car that is otherwise locked.
                string car = CarDynamicData.carDynamicData.DynamicCars.Last()._CarName;
                Assert.True(CarDynamicData.IsCarUnlocked(car));
                int balance = ScoreManager.CoinBalance;
                game.Run("call CheatButton.GiveCoins");
                // GiveCoins adds exactly 100000 to the balance.
                Assert.Equal(balance + 100000, ScoreManager.CoinBalance);

                // The reset relocks what the cheat opened, and also a level of Chapter2.
                game.Run("call ClearButton.Press");
                Assert.False(ScoreManager.IsChapterUnlocked(GameMode.Chapter8));
                Assert.False(ScoreManager.IsLevelUnlocked(GameMode.Chapter2, 5));
                Assert.False(CarDynamicData.IsCarUnlocked(car));
            }
        }
    }
}
