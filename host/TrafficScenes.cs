// The streets' traffic in the first city: an AI car on its path with its start and stop triggers, AI and traffic cars, pedestrians at a crossing, and a train crossing with its gates.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // Only City1_Day holds traffic, to keep the other scenes small. The player's car starts at the origin, so all of it is within 100 units.
        static partial void BuildTraffic(string name)
        {
            if (name != "City1_Day")
            {
                return;
            }
            AICar();
            Pedestrians();
            TrainCrossing();

            // The bus that ramps its bezier path speed up and steers its front wheels (a right turn across north), the smart AI car held by its detectors, and the traffic range (W/S).
            GameObject bus = Obj("CityBus", null, "bezierMove", "AIController");
            Set(bus, "bezierMove", "points", new[] { Point("CityBus_P1", new Vector3(20f, 0f, -20f)), Point("CityBus_P2", new Vector3(16f, 0f, 60f)), Point("CityBus_P3", new Vector3(18f, 0f, 74f)) });
            Set(bus, "AIController", "time", 1f);
            Set(bus, "AIController", "wheels", new[] { Obj("CityBusWheelFL", bus.transform, typeof(Animation)).transform, Obj("CityBusWheelFR", bus.transform, typeof(Animation)).transform });
            bus.transform.position = new Vector3(20f, 0f, -20f);
            bus.transform.rotation = Quaternion.LookRotation(new Vector3(-4f, 0f, 80f));

            GameObject smart = Obj("SmartAICar", null, typeof(Rigidbody), "SAICSmartAICar");
            smart.transform.position = new Vector3(-20f, 0f, -20f);
            SAICWaypointsContainer lane = Path("SmartAICar_Path", new Vector3(-20f, 0f, -20f), new Vector3(-20f, 0f, -80f));
            smart.GetComponent<SAICSmartAICar>().waypointsContainer = lane;
            Set(Trigger("FrontDetector", smart.transform, "AIBehaviour"), "AIBehaviour", "isFrontDetector", true);
            Trigger("BackDetector", smart.transform, "AIBehaviour");

            Obj("TrafficSpawner", null, "TSTrafficSpawner", "DynamicRange");
        }

        // The AI car waits at the start of its path until the player's car passes its start trigger; a car in its own trigger stops it.
        static void AICar()
        {
            GameObject car = new GameObject("AICar");
            car.SetActive(false);
            car.transform.position = new Vector3(-5f, 0f, 10f);
            car.transform.rotation = Quaternion.LookRotation(Vector3.right);
            car.AddComponent<BoxCollider>().isTrigger = true;
            foreach (string c in new[] { "minimalMove", "SWS.AiBehave", "AiColorSwitch" })
            {
                car.AddComponent(Find(c));
            }
            Set(car, "minimalMove", "waypoints", new[] { Point("AICar_P1", new Vector3(-5f, 0f, 10f)), Point("AICar_P2", new Vector3(200f, 0f, 10f)) });
            Set(car, "minimalMove", "speed", 5f);
            Set(car, "AiBehave", "fixedRotation", true);
            GameObject body = Obj("AICarBody", car.transform, typeof(MeshRenderer));
            Set(car, "AiColorSwitch", "body", body.GetComponent<MeshRenderer>());
            Set(car, "AiColorSwitch", "myMaterials", new[] { new Material { name = "Red" }, new Material { name = "Blue" } });
            Fields(car.GetComponent<AiColorSwitch>(), car.transform, "leftDoor", "rightDoor");
            GameObject tire = Obj("AICarTire", car.transform, "SWS.Tirerotate");
            Set(tire, "Tirerotate", "rotate", true);
            car.SetActive(true);

            GameObject start = Trigger("AICarStart", null, "SWS.TriggerVehicle");
            start.transform.position = new Vector3(0f, 0f, 5f);
            Set(start, "TriggerVehicle", "aicar", car.GetComponent(Find("minimalMove")));
        }

        // A pedestrian waiting at the kerb of a crossing (its walk switched off, as at a "Stop" trigger) until the player's car enters the crossing's trigger;
        // a "Stop" trigger on the far kerb. And a walker the pedestrian controller places on its own path.
        static void Pedestrians()
        {
            Transform crossing = Obj("Crossing", null).transform;
            SAICWaypointsContainer path = Path("CrossingPath", new Vector3(8f, 0f, 20f), new Vector3(16f, 0f, 20f));
            path.transform.SetParent(crossing, false);
            GameObject pedestrian = Obj("Pedestrian", crossing, typeof(Animator), typeof(CapsuleCollider), "PedestrianRoadSign", "MoveForward", "SmartPedestrian");
            pedestrian.tag = "Pedestrian";
            pedestrian.transform.position = new Vector3(8f, 0f, 20f);
            pedestrian.transform.rotation = Quaternion.LookRotation(Vector3.right);
            Set(pedestrian, "MoveForward", "speed", 1.5f);
            ((Behaviour)pedestrian.GetComponent(Find("MoveForward"))).enabled = false;
            ((Behaviour)pedestrian.GetComponent(Find("SmartPedestrian"))).enabled = false;
            Set(Trigger("PedestrianTrigger", null, "PedestrianTrigger"), "PedestrianTrigger", "myPedestrian", pedestrian.GetComponent(Find("PedestrianRoadSign")));
            GameObject kerb = Trigger("CrossingStop", null);
            kerb.tag = "Stop";
            kerb.transform.position = new Vector3(16f, 0f, 20f);

            GameObject walker = PlayerLoop.Asset(new GameObject("Walker", typeof(Animator), typeof(CapsuleCollider)));
            walker.tag = "Pedestrian";
            walker.AddComponent(Find("MoveForward"));
            walker.AddComponent(Find("SmartPedestrian"));
            Set(walker, "MoveForward", "speed", 1f);
            Transform points = Obj("PedestrianPoints", null).transform;
            Transform point = Obj("PedestrianPoint1", points).transform;
            Path("PedestrianPoint1_Path", new Vector3(-10f, 0f, 30f), new Vector3(-10f, 0f, 40f)).transform.SetParent(point, false);
            GameObject controller = Obj("Pedestrians", null, "SmartPedestrianController");
            Set(controller, "SmartPedestrianController", "pedestrianParent", points.gameObject);
            Set(controller, "SmartPedestrianController", "pedestrianPrefabs", new List<GameObject> { walker });
        }

        // The train crossing: a car entering its trigger starts the train and raises the gates; a traffic car's stop sensor meeting a raised gate stops it.
        static void TrainCrossing()
        {
            GameObject train = Obj("Train", null, typeof(Animator));
            train.GetComponent<Animator>().enabled = false;
            GameObject[] gates = { Trigger("TrainGate1", null, "AICarFollowSigns"), Trigger("TrainGate2", null, "AICarFollowSigns") };
            gates[0].transform.position = new Vector3(-10f, 0f, 60f);
            gates[1].transform.position = new Vector3(10f, 0f, 60f);
            GameObject trigger = Trigger("TrainTrigger", null, "Train_Trigger");
            trigger.transform.position = new Vector3(0f, 0f, 50f);
            Set(trigger, "Train_Trigger", "allTrainAnimators", new[] { train.GetComponent<Animator>() });
            Set(trigger, "Train_Trigger", "stoppers", gates);

            GameObject car = Obj("TrafficCar", null, typeof(Rigidbody), "TSSimpleCar");
            car.transform.position = new Vector3(-40f, 0f, 60f);
            car.transform.rotation = Quaternion.LookRotation(Vector3.right);
            Set(car, "TSSimpleCar", "maxSpeed", 2f);
            Obj("StopSensor", Obj("Front", Obj("Sensors", car.transform).transform).transform, typeof(BoxCollider)).tag = "AI_Stop";
        }

        static GameObject Trigger(string name, Transform parent, params object[] components)
        {
            GameObject go = Obj(name, parent, components);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go;
        }

        static Transform Point(string name, Vector3 position)
        {
            Transform point = Obj(name, null).transform;
            point.position = position;
            return point;
        }

        static SAICWaypointsContainer Path(string name, Vector3 from, Vector3 to)
        {
            SAICWaypointsContainer path = Obj(name, null, "SAICWaypointsContainer").GetComponent<SAICWaypointsContainer>();
            path.waypoints.Add(Point(name + "_1", from));
            path.waypoints.Add(Point(name + "_2", to));
            return path;
        }
    }
}
