/*
 * Plays chapter levels end to end through GameRun's script commands, then checks the game's
 * statics, stored preferences and active scenes after each step. Level builds the run every test
 * starts from, and Park drives a car through a spot's four checks; ResultTests and OnlineTests
 * reuse Park to win levels. Each GameRun is disposed by its using block, and a test that needs a
 * second start opens a fresh run. Most checks read singletons such as GameManager.gameManager and
 * UIManager.ui, so they hold only for the scene loaded at that moment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Jobs 7, 8, 10, 11 and 31: play a level, crash and revive, the timed two-car level, pause, passengers.
    public class LevelTests
    {
        /// <summary>
        /// Name of the car object the crash test's hit commands strike. Unity appends (Clone) to
        /// instantiated objects, and level 1 spawns the current car that way, as the first test
        /// checks; this name matches only while the current car is Bus_01.
        /// </summary>
        const string Car = "Bus_01(Clone)";

        // Home, with level n unlocked in an earlier session when it is past the first, then level n of chapter 1 started by its button and the first tap given.
        static GameRun Level(int n, string server = null)
        {
            // The server address is passed through as it is; null starts the game with no server.
            GameRun game = new GameRun(server);
            // Level 1 needs no unlock, since a fresh run opens only the first level of chapter 1,
            // as ScoreTests checks.
            if (n > 1)
            {
                // The unlock is stored before Home, so the home screen finds it already present.
                ScoreManager.UnlockLevel(GameMode.Chapter1, n);
            }
            game.Home();
            // The level's own button loads it, the one-second wait lets the scene come up, and the
            // tap starts play. The caller owns the returned run and must dispose it.
            game.Run("call Level" + n + ".Press", "wait 1", "touch");
            return game;
        }

        /// <summary>
        /// Enters the four check triggers named spot_Check1 to spot_Check4 with the given collider,
        /// then waits half a second before the caller asserts. A car still moving when it enters
        /// does not park, so callers stop the car first or never drive it.
        /// </summary>
        internal static void Park(GameRun game, string spot, string body = "Body")
        {
            for (int i = 1; i <= 4; i++)
            {
                game.Run("enter " + spot + "_Check" + i + " " + body);
            }
            game.Run("wait 0.5");
        }

        [Fact]
        public void TheCarDrivesParksInEachSpotAndTheLastSpotWins()
        {
            using (GameRun game = Level(1))
            {
                GameManager gm = GameManager.gameManager;
                Assert.Equal(RALVENIXGameConstants.CurrentCar + "(Clone)", gm.myCar.name);
                // Full throttle for two seconds, then the left steering held at 90 for a second
                // while driving, so both speed and steer are nonzero.
                game.Run("call UIManager.Accelerator 1", "wait 2", "call LeftSteering.Hold 90", "wait 1");
                // The HUD speed text must parse as an integer; int.Parse throws on anything else
                // and fails the test.
                int speed = int.Parse(UIManager.ui.speedText.text);
                Assert.True(speed > 30);
                Assert.NotEqual(0f, gm.myCar.steer);
                game.Run("call LeftSteering.Hold 0", "call UIManager.Brake 1", "wait 1");
                // A second of braking must take more than 15 off the speed read before it, e.g.
                // from 40 to below 25.
                Assert.True(int.Parse(UIManager.ui.speedText.text) < speed - 15);
                game.Run("call UIManager.Brake 0", "wait 2");
                // The car is at rest before parking, since a moving car's park is refused, as the
                // last test shows.
                Assert.Equal("0", UIManager.ui.speedText.text);

                // The passengers are hidden until they get in at the first spot, from its wait point.
                InGameCharacterSettings passengers = VehicleCharacterSettings.instance._characterManager;
                Assert.False(passengers.Characters[0].transform.GetChild(0).gameObject.activeSelf);
                int balance = ScoreManager.CoinBalance;
                Park(game, "Parking1");
                // After the first spot the guide arrow moves on to this position.
                Assert.Equal(new Vector3(30f, 5f, 60f), gm.arrow.position);
                Assert.True(game.Active("Parking2"));
                Assert.Equal("Well parked!", UIManager.ui.notificationText.text);
                Assert.True(passengers.Characters[0].GetBool("GetIn"));
                // The passengers stand at the first spot's entry and exit point, read from its
                // animation settings component.
                Assert.Equal(gm.allParkings[0].GetComponent<PSCharacterAnimationSettings>().EntryExitPos.position, passengers.transform.position);

                // Two seconds let boarding finish before the second spot is entered.
                game.Run("wait 2");
                Park(game, "Parking2");
                Assert.True(VehicleCharacterSettings.instance._characterManager.Characters[0].GetBool("GetOut"));
                // Entry 0 of each chapter table is level 1's value: the three star payments plus
                // the bonus make what a three-star finish adds.
                int coins = PlayerPrefsX.GetIntArray("Chapter1_star_1")[0] + PlayerPrefsX.GetIntArray("Chapter1_star_2")[0]
                    + PlayerPrefsX.GetIntArray("Chapter1_star_3")[0] + PlayerPrefsX.GetIntArray("Chapter1_bonus")[0];
                Assert.Equal(balance + coins, ScoreManager.CoinBalance);
                Assert.Equal(3, ScoreManager.GetStarsFor(1));
                // XP earned is the star count times the multiplier, with three stars here.
                Assert.Equal(3 * RALVENIXGameConstants.XPMultiplier, RALVENIXGameConstants.XPEarned);
                Assert.True(ScoreManager.IsLevelUnlocked(GameMode.Chapter1, 2));
                Assert.Equal(1, Profile.WinCount);
                Assert.True(Profile.DistanceTravelled > 0);
                game.Run("wait 3");
                // Three seconds after the last park the result screen scene replaces the level.
                Assert.Equal("InterimScreen", SceneManager.GetActiveScene().name);
                // Reading the stored play count twice leaves it at the one level played.
                game.Run("call GameConstants.get__gamePlayCount", "call GameConstants.get__gamePlayCount");
                Assert.Equal(1, RALVENIXGameConstants.GamePlayCounter);
            }
            // A next spot with the reverse pointer: the first spot is still done and the passengers get in.
            using (GameRun game = Level(Host.Scenes.ReversePointerLevel))
            {
                Park(game, "Parking1");
                // The finished spot is switched off even though the next spot uses the reverse
                // pointer.
                Assert.False(game.Active("Parking1"));
                Assert.True(VehicleCharacterSettings.instance._characterManager.Characters[0].GetBool("GetIn"));
            }
        }

        [Fact]
        public void CrashesTakeHeartsAVideoRevivesAndNoThanksEndsTheLevel()
        {
            // Started with a server so a rewarded video can revive the car.
            using (GameRun game = Level(1, Server.GameServer.Start()))
            {
                GameManager gm = GameManager.gameManager;
                // Each hit hides the last heart still shown, so the first crash hides hearts[2]
                // and leaves hearts[1]; the 1.5-second waits space the hits apart.
                game.Run("hit Wall " + Car, "wait 1.5");
                Assert.False(UIManager.ui.hearts[2].activeSelf);
                Assert.True(game.Printed("Handheld.Vibrate"));
                Assert.True(UIManager.ui.hearts[1].activeSelf);
                // Two more hits use up the hearts, and the revive panel is checked three frames
                // after the third crash.
                game.Run("hit Wall " + Car, "wait 1.5", "hit Wall " + Car, "frames 3");
                Assert.True(game.Active("RevivePanel"));
                Assert.Equal(AllGameStates.REVIVE, gm.currentGameState);

                // A finished rewarded video closes the panel, refills every heart and puts the
                // state back in game.
                game.Run("call RALVENIXAdHelper.ShowRewardedVideo", "frames 10");
                Assert.False(game.Active("RevivePanel"));
                Assert.True(UIManager.ui.hearts[2].activeSelf);
                Assert.Equal(AllGameStates.INGAME, gm.currentGameState);
                game.Run("wait 4");
                // Four seconds later the city scene is still active, so the revive kept the level
                // going.
                Assert.Equal("City1_Day", SceneManager.GetActiveScene().name);

                // Three crashes reach the revive panel again, and declining it loads the game-over
                // scene.
                game.Run("hit Wall " + Car, "wait 1.5", "hit Wall " + Car, "wait 1.5", "hit Wall " + Car, "frames 3", "call UIManager.NoThanksOnRevive", "frames 3");
                Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void TheTimedLevelHandsOverTheNextCarAndTheLastSpotShowsTheResult()
        {
            using (GameRun game = Level(Host.Scenes.TimeTrailLevel))
            {
                GameManager gm = GameManager.gameManager;
                // The timed level's first car carries its plain name, with no (Clone) suffix.
                Assert.Equal("Bus_01", gm.myCar.name);
                game.Run("wait 2");
                // After two seconds the countdown reads one or two below the full time, depending
                // on where the second boundary falls; with 60 it reads 58 or 59.
                Assert.InRange(int.Parse(UIManager.ui.timer.text), gm.maxTimeInSeconds - 2, gm.maxTimeInSeconds - 1);
                // The R key switches to the next car, and from the last back to the first.
                game.Run("key R", "frames 1");
                Assert.Equal("Bus_02", gm.myCar.name);
                game.Run("key R", "frames 1");
                Assert.Equal("Bus_01", gm.myCar.name);

                // Parking the first car hands control to the second, and the counter shows car 2
                // of 2.
                Park(game, "Parking1");
                Assert.Equal("Bus_02", gm.myCar.name);
                Assert.Equal("2/2", UIManager.ui.multiCarText.text);

                Park(game, "Parking2");
                // Parking the last car unlocks the next level number and opens the result screen.
                Assert.True(ScoreManager.IsLevelUnlocked(GameMode.Chapter1, Host.Scenes.TimeTrailLevel + 1));
                Assert.Equal("InterimScreen", SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void OnTheTimedLevelEachCarGetsTheFullTimeAndTimeOutLoses()
        {
            using (GameRun game = Level(Host.Scenes.TimeTrailLevel))
            {
                // Offline no revive is offered, so time out ends the level.
                Park(game, "Parking1");
                // Five seconds past the full time, counted from the first park, the level ends in
                // the game-over scene.
                game.Run("wait " + (GameManager.gameManager.maxTimeInSeconds + 5));
                Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void PauseResumesRestartsThroughLevelDataManagerGoesHomeAndTheBackKeyCancelsItsQuestion()
        {
            using (GameRun game = Level(1))
            {
                // Pausing loads the Pause scene beside the level and stops time.
                game.Run("call UIManager._Pause", "frames 1");
                Assert.True(SceneManager.GetSceneByName("Pause").isLoaded);
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(RALVENIXGameConstants.music, Pause.pause.musicSlider.value);
                // Moving the sliders writes straight to the stored settings; sensitivity is held
                // as an integer.
                game.Run("call musicSlider.set_value 3", "call sensitivitySlider.set_value 4");
                Assert.Equal(3f, RALVENIXGameConstants.music);
                Assert.Equal(4, RALVENIXGameConstants.tiltSensitivity);
                // toggleMusic mutes the GameManager's audio source; pressing RHC disables its own
                // button and shows the right steering control.
                game.Run("call Pause.toggleMusic", "call RHC.Press");
                Assert.Equal(0f, GameManager.gameManager.GetComponent<AudioSource>().volume);
                Assert.False(Pause.pause.RHC.interactable);
                Assert.True(UIManager.ui.rightSteering.activeSelf);
                // Settings over the pause and back: one pause again, over a stopped level.
                game.Run("call Pause.OpenSettings", "frames 2", "key Escape", "frames 1");
                Assert.Single(Object.FindObjectsOfType<Pause>());
                Assert.Equal(0f, Time.timeScale);
                // Resume unloads the pause scene, sets the time scale back to 1 and brings back
                // the on-screen controls.
                game.Run("call Pause.Resume", "frames 1");
                Assert.False(SceneManager.GetSceneByName("Pause").isLoaded);
                Assert.Equal(1f, Time.timeScale);
                Assert.True(game.Active("OnScreenUI"));
                Assert.True(game.Active("RightSteering"));

                // Kept so the restart can be shown to build a new GameManager.
                GameManager first = GameManager.gameManager;
                // The back key opens the pause. Restart asks first, and confirming reloads level 1
                // as a replay with time running.
                game.Run("key Escape", "frames 1", "call Pause.Restart", "call Pause.RestartYes", "wait 1");
                Assert.True(RALVENIXGameConstants.isReplay);
                Assert.True(SceneManager.GetSceneByName("Chapter1_Level_1").isLoaded);
                Assert.NotSame(first, GameManager.gameManager);
                Assert.Equal(1f, Time.timeScale);

                // Home asked, the back key, then the garage: the garage opens.
                game.Run("touch", "call UIManager._Pause", "frames 1", "call Pause.Home", "key Escape", "call Pause.Garage", "call Pause.Yes", "frames 2");
                Assert.Equal("Garage", SceneManager.GetActiveScene().name);
            }
            using (GameRun game = Level(1))
            {
                // Confirming Home from the pause leads to the chapter level select scene.
                game.Run("touch", "call UIManager._Pause", "frames 1", "call Pause.Home", "call Pause.Yes", "frames 2");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void ACarStillMovingDoesNotParkAndTheSpotStaysOpen()
        {
            using (GameRun game = Level(1))
            {
                // One second of throttle leaves the car moving when it enters the checks.
                game.Run("call UIManager.Accelerator 1", "wait 1");
                Park(game, "Parking1");
                Assert.True(GameManager.gameManager.allParkings[0].enabled);
                Assert.False(game.Active("Parking2"));
            }
        }
    }
}
