/*
 * Checks the level camera and its helpers through scripted runs that press buttons by name and
 * then read static state such as GameConstants.camPosition and CarCameras.instance. The tests
 * cover view cycling and the rear view, the compass, map and checkpoint arrow, the see-through
 * wall behind the car, and the garage's orbit camera. The view index is static, so it survives a
 * restart and a scene reset, which the first test relies on to show that the chosen view is kept.
 */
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
                game.Home().Run("call Level1.Press", "wait 1", "touch", "wait 2.5");
                // A yaw of 0 is the chase position behind the car, checked once the 2.5 second
                // wait has passed.
                Assert.Equal(0f, CarCameras.instance.yawAngle);
                // The chase view keeps the bus's own FOV (CarTypeData/BUS).
                Assert.Equal(50f, Camera.main.fieldOfView);
                // The index is recorded before each of five presses, and the expected 0, 1, 2, 3,
                // 0 shows four views that wrap back to 0.
                int[] views = new int[5];
                for (int i = 0; i < views.Length; i++)
                {
                    views[i] = GameConstants.camPosition;
                    game.Run("call ViewButton.Press", "frames 1");
                }
                Assert.Equal(new[] { 0, 1, 2, 3, 0 }, views);
                // After the loop the index is 1. This view press makes it 2, the rear button then
                // shows index 0, and a second rear press brings 2 back.
                game.Run("call ViewButton.Press", "call RearCamButton.Press", "frames 1");
                Assert.Equal(0, GameConstants.camPosition);
                game.Run("call RearCamButton.Press", "frames 1");
                Assert.Equal(2, GameConstants.camPosition);
                // The interior view hides the doors and shows the dashboard.
                Cars car = GameManager.gameManager.myCar.GetComponent<Cars>();
                Assert.False(car.leftDoor.gameObject.activeSelf);
                Assert.True(car.speedometer.gameObject.activeInHierarchy);

                // A restart starts in the chase view and puts the saved view back.
                game.Run("call UIManager._Pause", "frames 1", "call Pause.Restart", "call Pause.RestartYes", "wait 1", "touch", "frames 1");
                Assert.Equal(0, GameConstants.camPosition);
                game.Run("wait 2.5");
                Assert.Equal(2, GameConstants.camPosition);

                // After the scene reset the static index still reads 2. The output check then
                // fails if any exception was logged anywhere in the run.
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
                game.Home().Run("call Level1.Press", "wait 1", "touch");
                // The compass stays hidden until its button is pressed.
                Assert.False(game.Active("Compass"));
                game.Run("call CompassButton.Press", "wait 2");
                Transform compass = GameObject.Find("Compass").transform;
                // For each parking spot in turn, the compass must face it within 5 degrees. Its
                // four checks are then entered, and the wait that follows lets the compass move on
                // to the next spot.
                foreach (string spot in new[] { "Parking1", "Parking2" })
                {
                    Vector3 to = GameObject.Find(spot).transform.position - compass.position;
                    // Both vectors are flattened to y = 0, so a height difference between the
                    // compass and the spot does not add to the angle.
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

        [Fact]
        public void TheChaseCameraSeesThroughTheWallBehindTheCarAndDucksUnderIt()
        {
            using (GameRun game = new GameRun())
            {
                // The reverse view and back: the chase camera goes behind the car, with the city's wall between them.
                game.Home().Run("call Level1.Press", "wait 1", "touch", "call RearCamButton.Press", "call RearCamButton.Press", "wait 3");
                GameObject wall = GameObject.Find("Wall");
                // Only the wall carries AutoTransparent and the car has none in its children, so
                // the wall fades and the car never does.
                Assert.NotNull(wall.GetComponent<AutoTransparent>());
                Assert.Null(GameManager.gameManager.myCar.GetComponentInChildren<AutoTransparent>());

                // The camera entering the wall's collider must set the chase distance to 6.
                game.Run("enter \"Main Camera\" Wall");
                Assert.Equal(6f, CarCameras.instance.distance);
            }
        }

        [Fact]
        public void TheMapFollowsTheCarAndTheCheckpointArrowAimsAtTheNextCheckpoint()
        {
            using (GameRun game = new GameRun())
            {
                game.Home().Run("call Level1.Press", "wait 1", "touch");
                Assert.False(game.Active("Map"));
                game.Run("call MapButton.Press", "call UIManager.Accelerator 1", "wait 2");
                Vector3 car = GameManager.gameManager.myCar.transform.position, map = GameObject.Find("MapCamera").transform.position;
                // Only x and z are compared, so the map camera may sit at any height above the
                // car.
                Assert.Equal(new Vector2(car.x, car.z), new Vector2(map.x, map.z));

                // Braking stops the car. Entering checkpoint 1 makes the arrow aim at checkpoint 2
                // within 5 degrees, and entering 2 hides the arrow.
                game.Run("call UIManager.Accelerator 0", "call UIManager.Brake 1", "wait 2", "enter 1 Body", "wait 2");
                Transform arrow = GameObject.Find("CheckpointArrow").transform;
                Assert.True(Vector3.Angle(arrow.forward, GameObject.Find("2").transform.position - arrow.position) < 5f);
                game.Run("enter 2 Body");
                Assert.False(game.Active("CheckpointArrow"));
            }
        }

        [Fact]
        public void ADragInTheGarageTurnsTheOrbitCamera()
        {
            using (GameRun game = new GameRun())
            {
                game.Home().Run("call LevelSelect.OpenGarageForRequiredCarLevel", "frames 2", "wait 1");
                Transform camera = GameObject.Find("Main Camera").transform;
                Assert.Equal(0f, camera.eulerAngles.y);
                // The drag must turn the yaw from 0 into the 30 to 90 degree range. A range rather
                // than one value leaves room for how the drag is scaled.
                game.Run("drag 300 0 10");
                Assert.InRange(camera.eulerAngles.y, 30f, 90f);
            }
        }
    }
}
