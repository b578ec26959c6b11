/*
 * Tests free drive, always with a GameServer started for the run, through a helper that watches
 * the unlock videos and then starts free drive. The star test follows a star from spawning after
 * the spawn interval to either paying coins when the car enters it or being destroyed after its
 * destruct time. The others check the ad-break timer, a restart that moves on to the next spawn
 * scene, and the gates that swap city scenes behind a Loader scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Job 20: free drive.
    public class FreeDriveTests
    {
        // Home, free drive unlocked by its videos, then started.
        static GameRun FreeDrive()
        {
            GameRun game = new GameRun(Server.GameServer.Start());
            game.Home();
            // Runs one video per iteration, with five frames between them, until
            // FreeDriveUnlockVideoCounter videos are watched. A counter of 0 watches none.
            for (int i = RALVENIXGameConstants.FreeDriveUnlockVideoCounter; i > 0; i--)
            {
                game.Run("call FreeDriveLevel.WatchVideoForFDUnlock", "frames 5");
            }
            game.Run("call FreeDriveLevel.DriveNow", "wait 1");
            return game;
        }

        [Fact]
        public void StarsAppearNearTheCarPayWhenPickedAndVanishOtherwise()
        {
            using (GameRun game = FreeDrive())
            {
                // After entering StarPoint1 the car must still exist and sit at SpawnPoint's x,
                // compared to one decimal place.
                game.Run("enter StarSpawner StarPoint1");
                Assert.NotNull(GameManager.gameManager.myCar);
                Assert.Equal(GameObject.Find("SpawnPoint").transform.position.x, GameManager.gameManager.myCar.transform.position.x, 1);

                game.Run("wait " + RALVENIXGameConstants.FreeDrive_Coin_Spawn, "frames 5");
                // Single throws if there are no stars or several, so exactly one StarObj must
                // exist after one spawn interval.
                GameObject star = Object.FindObjectsOfType<StarObj>().Single().gameObject;
                Assert.True(star.transform.Find("StarCoin").gameObject.activeSelf);
                int balance = ScoreManager.CoinBalance;
                game.Run("enter StarCoin Body", "frames 1");
                Assert.True(ScoreManager.CoinBalance > balance);
                // The text shows the gain, so a balance going from 100 to 150 must read "+50
                // COINS".
                Assert.Equal("+" + (ScoreManager.CoinBalance - balance) + " COINS", GameObject.Find("CoinText").GetComponent<UnityEngine.UI.Text>().text);
                // Unity's bool conversion is false for a destroyed object, so this proves the
                // picked star is gone.
                Assert.False(star);

                game.Run("wait " + RALVENIXGameConstants.FreeDrive_Coin_Spawn, "frames 5");
                star = Object.FindObjectsOfType<StarObj>().Single().gameObject;
                // A second star left unpicked for FreeDrive_Destruct_Time is destroyed as well.
                game.Run("wait " + RALVENIXGameConstants.FreeDrive_Destruct_Time);
                Assert.False(star);
            }
        }
    

        [Fact]
        public void TheAdBreakComesAfterItsIntervalAndRestartReloadsFreeDrive()
        {
            using (GameRun game = FreeDrive())
            {
                // Two seconds before the interval the panel is hidden. One second past it the
                // panel shows and time scale is 0.
                game.Run("wait " + (RALVENIXGameConstants.FreeDriveAdBreakInterval - 2));
                Assert.False(game.Active("adBreakPanel"));
                game.Run("wait 3");
                Assert.True(game.Active("adBreakPanel"));
                Assert.Equal(0f, Time.timeScale);

                // spawnPoints chooses the spawn scene. A stored 5 makes the restart load
                // FreeDrive_Day_S2 (5 % 4 + 1) and store 6.
                int spawn = PlayerPrefs.GetInt("spawnPoints");
                game.Run("call UIManager._Pause", "frames 1", "call Pause.Restart", "call Pause.RestartYes", "wait 1");
                Assert.Equal("City1_Day", SceneManager.GetActiveScene().name);
                Assert.True(SceneManager.GetSceneByName("FreeDrive_Day_S" + (spawn % 4 + 1)).isLoaded);
                Assert.Equal(spawn + 1, PlayerPrefs.GetInt("spawnPoints"));
                // Exactly one ITS_FreeDrive scene may be loaded, so the restart must not add a
                // second copy.
                Assert.Single(Enumerable.Range(0, SceneManager.sceneCount), i => SceneManager.GetSceneAt(i).name == "ITS_FreeDrive");
                Assert.NotNull(GameManager.gameManager.myCar);
                // The HUD's view button steps the view; its rear-view button turns the camera round.
                int view = GameConstants.camPosition;
                game.Run("call ViewButton.Press", "frames 1");
                Assert.NotEqual(view, GameConstants.camPosition);
                game.Run("call RearCamButton.Press", "frames 1");
                // The rear view's yaw of 180 is opposite the chase view's 0.
                Assert.Equal(180f, CarCameras.instance.yawAngle);
            }
        }

        [Fact]
        public void TheGatesBetweenTheCitiesUnloadTheCityLeftAndLoadTheNextBehindTheLoader()
        {
            using (GameRun game = FreeDrive())
            {
                game.Run("enter GateToCity2 Body", "wait 1.5");
                Assert.False(SceneManager.GetSceneByName("City1_Day").isLoaded);
                Assert.True(SceneManager.GetSceneByName("City2_Day").isLoaded);

                // On the way back, Loader is loaded at 0.5 s, the cities have swapped by 1.5 s,
                // and Loader is unloaded by 2.5 s, with the car kept throughout.
                game.Run("enter GateToCity1 Body", "wait 0.5");
                Assert.True(SceneManager.GetSceneByName("Loader").isLoaded);
                game.Run("wait 1");
                Assert.True(SceneManager.GetSceneByName("City1_Day").isLoaded);
                Assert.False(SceneManager.GetSceneByName("City2_Day").isLoaded);
                game.Run("wait 1");
                Assert.False(SceneManager.GetSceneByName("Loader").isLoaded);
                Assert.NotNull(GameManager.gameManager.myCar);
            }
        }
    }
}
