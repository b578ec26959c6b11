// The host's scene table: for each scene name the code loads, its root objects, their components and the few values a job needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        static readonly Assembly game = Assembly.Load("Game");

        static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
        {
            { "Intro", Intro },
        };

        public static IEnumerable<string> Names
        {
            get { return table.Keys; }
        }

        public static Action Get(string name)
        {
            return table.TryGetValue(name, out Action build) ? build : null;
        }

        // A root object with the game's components of these names; a component not in the build yet is left out.
        public static GameObject Root(string name, params string[] components)
        {
            GameObject go = new GameObject(name);
            foreach (string c in components)
            {
                Type type = game.GetType(c);
                if (type != null)
                {
                    go.AddComponent(type);
                }
            }
            return go;
        }

        // Every scene of the game has its camera.
        static void Camera()
        {
            GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
            camera.tag = "MainCamera";
        }

        static void Intro()
        {
            Camera();
            foreach (string name in new[] { "Intro", "GameConstants", "DateMaster", "Profile", "PermissionPopups", "RALVENIXAdHelper", "G2WIAPHelper", "CarDynamicData",
                "LoadDynamicData", "LoadAllLevelsData", "RALVENIXDynamic", "DynamicAlsoPlay", "RALVENIXYoYocaching", "RALVENIXBackButtonHelper", "LevelPackManager",
                "DeviceSize", "ScreenResManager", "PopupScript" })
            {
                Root(name, name);
            }
        }
    }

    // The host's prefab table: the prefabs the code instantiates or loads by name.
    public static class Prefabs
    {
        static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

        public static GameObject Get(string name)
        {
            return made.TryGetValue(name, out GameObject prefab) ? prefab : null;
        }
    }
}
