// The world around the car: the chase camera, the level's map and checkpoint route, the cities' wall and free drive's gates between them (LevelScenes.cs builds the rest).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // The chase camera of a level and of free drive: it follows the car, ducks while its trigger overlaps an obstacle (CameraDuck)
        // and carries the see-through effect (the XRayVision prefab, Prefabs.cs).
        static GameObject ChaseCamera()
        {
            GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener), Find("CarCameras"), typeof(SphereCollider), Find("CameraDuck"));
            camera.tag = "MainCamera";
            camera.GetComponent<SphereCollider>().isTrigger = true;
            return camera;
        }

        // The minimap: its camera high above follows the car, the car's marker at its middle; the Game Manager hides it at the start, the HUD's map button shows it.
        // The checkpoint route to the spots, each checkpoint named by its number: the arrow before the camera aims at the one after the checkpoint passed last.
        static void Navigation(GameObject camera, UIManager hud)
        {
            GameObject map = Obj("Map", null, "Map");
            Map minimap = map.GetComponent<Map>();
            minimap.playerCam = Obj("MapCamera", map.transform, typeof(Camera)).transform;
            minimap.playerCam.position = new Vector3(0f, 100f, 0f);
            minimap.playerMark = Obj("PlayerMark", minimap.playerCam).transform;
            hud.map = map;
            Obj("MapButton", hud.onScreenUIPanel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => map.SetActive(true));

            Obj("CheckpointArrow", camera.transform);
            Transform route = Obj("Checkpoints", null, "Checkpointer").transform;
            Vector3[] points = { new Vector3(0f, 0f, 20f), new Vector3(15f, 0f, 50f) };
            for (int i = 0; i < points.Length; i++)
            {
                Trigger((i + 1).ToString(), route, "CheckpointCollision").transform.position = points[i];
            }
        }

        // Something in the streets to crash into: a wall behind the cars' start, so the chase camera looks at the car across it.
        static void Wall()
        {
            GameObject wall = Obj("Wall", null, typeof(BoxCollider), typeof(MeshRenderer));
            wall.tag = "Obstacle";
            wall.transform.position = new Vector3(0f, 1.5f, -5f);
            wall.GetComponent<BoxCollider>().size = new Vector3(6f, 3f, 0.5f);
        }

        // Free drive's gates between its two cities of the time of day (FreeDrive_<mode>_S<n>): driving through one unloads the city
        // left behind and loads the one ahead, the Loader screen showing while that one loads.
        static void CityGates(string freeDrive)
        {
            string mode = freeDrive.Split('_')[1];
            foreach ((string from, string to, float z) in new[] { ("City1_", "City2_", 150f), ("City2_", "City1_", -150f) })
            {
                CityGate gate = Trigger("GateTo" + to.TrimEnd('_'), null, "CityGate").GetComponent<CityGate>();
                gate.transform.position = new Vector3(0f, 0f, z);
                gate.levelToUnload = from + mode;
                gate.levelToLoad = to + mode;
            }
        }
    }
}
