using SWS;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 30: AI cars stop and go at their triggers, pedestrians cross, the train gate closes and opens (City1_Day, loaded with level 1).
    public class TrafficTests
    {
        // Home, then level 1 of chapter 1 started and the first tap given.
        static GameRun Level()
        {
            GameRun game = new GameRun();
            game.Home();
            game.Run("call Level1.Press", "wait 1", "touch");
            return game;
        }

        static GameObject Named(string name)
        {
            return Host.Player.Named(name);
        }

        [Fact]
        public void TheAICarStopsAtItsTriggerAndDrivesOnAfterThePlayerLeaves()
        {
            using (GameRun game = Level())
            {
                Transform car = Named("AICar").transform;
                minimalMove mover = car.GetComponent<minimalMove>();
                Vector3 start = car.position;
                game.Run("wait 1");
                Assert.Equal(start, car.position);

                game.Run("enter AICarStart Body", "wait 1");
                Assert.False(game.Active("AICarStart"));
                Assert.NotEqual(start, car.position);
                // Its fixed rotation clears only the roll: it keeps heading east along its path.
                Assert.Equal(90f, car.eulerAngles.y, 1);
                // Meanwhile the city bus has turned right across north: its front wheel is steered right, not to the left.
                Assert.True(Mathf.DeltaAngle(0f, Named("CityBusWheelFL").transform.localEulerAngles.y) > 0f);

                game.Run("enter AICar Body", "frames 1");
                Quaternion tire = Named("AICarTire").transform.rotation;
                game.Run("wait 2");
                Assert.Equal(0f, mover.speed);
                Assert.Equal(tire, Named("AICarTire").transform.rotation);

                // It waits a second after the player's car leaves, then drives on at 5 units a second.
                game.Run("exit AICar Body", "wait 0.5");
                Assert.Equal(0f, mover.speed);
                game.Run("wait 1");
                Assert.Equal(5f, mover.speed);
            }
        }

        [Fact]
        public void APedestrianCrossesWhenTriggeredStopsAtTheFarKerbAndAHitOneLosesTheLevel()
        {
            using (GameRun game = Level())
            {
                Transform pedestrian = Named("Pedestrian").transform;
                game.Run("wait 1");
                Assert.Equal(new Vector3(8f, 0f, 20f), pedestrian.position);

                game.Run("enter PedestrianTrigger Body", "wait 2");
                Assert.True(pedestrian.GetComponent<Animator>().GetBool("walking"));
                Assert.InRange(pedestrian.position.x, 10f, 12f);
                Assert.Equal(20f, pedestrian.position.z, 3);

                // Within a unit of the far waypoint it would turn back; the kerb's "Stop" trigger meets it first.
                game.Run("wait 2.5", "enter Pedestrian CrossingStop", "frames 1");
                Assert.False(pedestrian.GetComponent<Animator>().GetBool("walking"));
                Assert.False(pedestrian.GetComponent<MoveForward>().enabled);
                float x = pedestrian.position.x;
                Assert.InRange(x, 14f, 15f);
                game.Run("wait 1");
                Assert.Equal(x, pedestrian.position.x);

                // Hitting the pedestrian takes the last life and loses the level for it.
                game.Run("hit Pedestrian Body");
                Assert.False(game.Active("Pedestrian"));
                Assert.Equal(0f, GameManager.gameManager.currentDamage);
                Assert.Equal(ReasonGameLose.PedestrianHit, RALVENIXGameConstants.reasonForLosing);
            }
        }

        [Fact]
        public void TheTrainGateClosesStopsTrafficAndOpensAfterSevenSeconds()
        {
            using (GameRun game = Level())
            {
                Assert.False(game.Active("TrainGate1"));
                Assert.False(Named("Train").GetComponent<Animator>().enabled);

                game.Run("enter TrainTrigger Body", "frames 1");
                Assert.True(game.Active("TrainGate1"));
                Assert.True(game.Active("TrainGate2"));
                Assert.True(Named("Train").GetComponent<Animator>().enabled);

                TSSimpleCar traffic = Named("TrafficCar").GetComponent<TSSimpleCar>();
                game.Run("enter TrainGate1 StopSensor", "wait 2");
                Assert.True(traffic.StopCar);
                game.Run("wait 2");
                Assert.True(traffic.StopCar);
                Assert.True(game.Active("TrainGate1"));

                game.Run("wait 3.5");
                Assert.False(game.Active("TrainGate1"));
                Assert.False(game.Active("TrainGate2"));
                Assert.False(traffic.StopCar);
            }
        }
    }
}
