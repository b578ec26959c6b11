// The host's prefab table: the prefabs the code instantiates or loads by name; a car for every car of the bundled catalogue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Host
{
    public static class Prefabs
    {
        static Dictionary<string, GameObject> made;

        static Dictionary<string, GameObject> Made
        {
            get
            {
                if (made == null)
                {
                    made = new Dictionary<string, GameObject>();
                    // The see-through effect the chase camera carries: it fades what stands on the streets' layer between the camera and the car.
                    made["XRayVision"] = PlayerLoop.Asset(new GameObject("XRayVision", Scenes.Find("ClearSight")));
                    Scenes.Set(made["XRayVision"], "ClearSight", "_layermask", (LayerMask)LayerMask.GetMask("Default"));
                    JsonObject catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(Resources.Folder, "Android", "car_data_dpt_android_1_1.json"))).AsObject();
                    foreach (KeyValuePair<string, JsonNode> car in catalogue)
                    {
                        if (car.Value is JsonObject o && o["CarName"] != null)
                        {
                            string name = (string)o["CarName"];
                            made[name] = Car(name);
                        }
                    }
                    made["MonsterBus_01"] = Car("MonsterBus_01"); // the server's bundle car (stubs/Server/files)
                }
                return made;
            }
        }

        // A car, on the "Car" layer: its body collider two levels down (tag "Car", which the spots and signs look for) with the body renderer, doors and flag, the interior with its dashboard and the camera's view points, the controller,
        // the crash handler, the passenger settings and the colour materials the paint slots index (four palette colours and the garage slider's fifth).
        static GameObject Car(string name)
        {
            GameObject car = PlayerLoop.Asset(new GameObject(name));
            car.tag = "Player";
            GameObject body = Scenes.Obj("Body", Scenes.Obj("Colliders", car.transform).transform, typeof(BoxCollider), typeof(MeshRenderer));
            body.tag = "Car";
            car.layer = body.layer = LayerMask.NameToLayer("Car");
            GameObject interior = Scenes.Obj("Interior", car.transform, typeof(MeshRenderer));
            foreach (string c in new[] { "Rigidbody", "BoxCollider", "VehicleControl", "Cars", "CarColorMaterialReorder", "CustomPlayerController", "VehicleCharacterSettings" })
            {
                Type type = Scenes.Find(c);
                if (type != null)
                {
                    car.AddComponent(type);
                }
            }
            Scenes.Set(car, "Cars", "carName", name);
            Scenes.Set(car, "Cars", "body", body.GetComponent<MeshRenderer>());
            Scenes.Set(car, "Cars", "interior", interior);
            foreach (string view in new[] { "rooftopView", "interiorPoint", "interiorPoint2" })
            {
                Scenes.Set(car, "Cars", view, Scenes.Obj(view, car.transform).transform);
            }
            // The doors, the flag and the driver the interior views hide (the doors painted with the body), and the dashboard's needles and wheel in the interior.
            Cars cars = car.GetComponent<Cars>();
            Scenes.Fields(cars, car.transform, "leftDoor", "rightDoor", "flag", "character")[3].SetActive(true);
            Scenes.Fields(cars, interior.transform, "speedometer", "tacometer", "steeringWheel");
            Scenes.Set(car, "Cars", "myMaterials", new[] { new Material(), new Material(), new Material(), new Material(), new Material() });
            Scenes.Set(car, "VehicleCharacterSettings", "initialPos", new Vector3(1.5f, 0f, 0.5f));
            Scenes.Set(car, "VehicleCharacterSettings", "distanceToDoor", 0.5f);
            return car;
        }

        public static GameObject Get(string name)
        {
            return Made.TryGetValue(name, out GameObject prefab) ? prefab : null;
        }
    }
}
