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
                    JsonObject catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(Resources.Folder, "Android", "car_data_dpt_android_1_1.json"))).AsObject();
                    foreach (KeyValuePair<string, JsonNode> car in catalogue)
                    {
                        if (car.Value is JsonObject o && o["CarName"] != null)
                        {
                            string name = (string)o["CarName"];
                            made[name] = Car(name);
                        }
                    }
                }
                return made;
            }
        }

        static GameObject Car(string name)
        {
            GameObject car = PlayerLoop.Asset(new GameObject(name));
            car.tag = "Player";
            Scenes.Obj("Body", car.transform, typeof(BoxCollider));
            foreach (string c in new[] { "Rigidbody", "BoxCollider", "VehicleControl", "Cars", "CarColorMaterialReorder", "VehicleCharacterSettings" })
            {
                Type type = Scenes.Find(c);
                if (type != null)
                {
                    car.AddComponent(type);
                }
            }
            return car;
        }

        public static GameObject Get(string name)
        {
            return Made.TryGetValue(name, out GameObject prefab) ? prefab : null;
        }
    }
}
