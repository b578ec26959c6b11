using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Job 29: the level camera.
    public class CameraTests
    {
        [Fact]
        public void TheViewCyclesIsKeptAndTheReverseViewComesBack()
        {
            using (GameRun game = new GameRun())
            {
                // Once play begins the camera goes behind the car.
                game.Home().Run("call LevelSelect.StartLevel 1", "wait 1", "touch", "wait 2.5");
                Assert.Equal(0f, CarCameras.instance.yawAngle);
                int[] views = new int[5];
                for (int i = 0; i < views.Length; i++)
                {
                    views[i] = GameConstants.camPosition;
                    game.Run("call CarCameras.BackCam", "frames 1");
                }
                Assert.Equal(new[] { 0, 1, 2, 3, 0 }, views);
                game.Run("call CarCameras.BackCam", "call CarCameras.NormalCam", "frames 1");
                Assert.Equal(0, GameConstants.camPosition);
                game.Run("call CarCameras.NormalCam", "frames 1");
                Assert.Equal(2, GameConstants.camPosition);

                // A restart starts in the chase view and puts the saved view back.
                game.Run("call UIManager._Pause", "frames 1", "call Pause.Restart", "call Pause.RestartYes", "wait 1", "touch", "frames 1");
                Assert.Equal(0, GameConstants.camPosition);
                game.Run("wait 2.5");
                Assert.Equal(2, GameConstants.camPosition);

                SceneManager.Reset();
                Assert.Equal(2, GameConstants.camPosition);
                Assert.DoesNotContain("Exception", game.Output.ToString());
            }
        }
    

        [Fact]
        public void TheCompassPointsAtTheCurrentSpot()
        {
            using (GameRun game = new GameRun())
            {
                game.Home().Run("call LevelSelect.StartLevel 1", "wait 1", "touch");
                Assert.False(game.Active("Compass"));
                game.Run("call CompassButton.Press", "wait 2");
                Transform compass = GameObject.Find("Compass").transform;
                foreach (string spot in new[] { "Parking1", "Parking2" })
                {
                    Vector3 to = GameObject.Find(spot).transform.position - compass.position;
                    to.y = 0f;
                    Vector3 facing = compass.forward;
                    facing.y = 0f;
                    Assert.True(Vector3.Angle(facing, to) < 5f, spot + ": " + Vector3.Angle(facing, to));
                    for (int i = 1; i <= 4; i++)
                    {
                        game.Run("enter " + spot + "_Check" + i + " Body");
                    }
                    game.Run("wait 2");
                }
            }
        }
    }
}
