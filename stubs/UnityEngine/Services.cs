// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, PlayerPrefs, Input, Screen and device info.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        public static float deltaTime
        {
            get { return PlayerLoop.FrameTime * scale; }
        }

        internal static void Reset()
        {
            time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
            frameCount = 0;
            scale = 1f;
        }

        internal static void Advance()
        {
            time += deltaTime;
            unscaledTime += PlayerLoop.FrameTime;
            realtimeSinceStartup += PlayerLoop.FrameTime;
            frameCount++;
        }
    }

    public static class Debug
    {
        public static TextWriter output = Console.Out;

        public static void Log(object message)
        {
            output.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        /// <summary>
        /// Warnings and errors go to the same writer as plain messages, with no level marked; Unity
        /// records them as warnings and errors.
        /// </summary>
        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogException(Exception ex)
        {
            Log("Exception: " + ex);
        }

        /// <summary>
        /// DrawLine, DrawRay and Break do nothing here; Unity draws the line or ray in the editor's
        /// Scene view, and Break pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
        {
        }

        public static void Break()
        {
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }

    public static class Application
    {
        public static int targetFrameRate = 30;

        public static string DataFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string GameServer
        {
            get { return Environment.GetEnvironmentVariable("GAME_SERVER"); }
        }

        public static string persistentDataPath
        {
            get { return DataFolder; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static NetworkReachability internetReachability
        {
            get { return string.IsNullOrEmpty(GameServer) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>
        /// Always reports Android whatever the host is, unlike Unity, which reports the platform it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string version = "1.0";

        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.Quit();
        }

        public static int loadedLevel
        {
            get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; }
        }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static void LoadLevelAdditive(int index)
        {
            LoadLevelAdditive(SceneManagement.SceneManager.buildOrder[index]);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(SceneManagement.SceneManager.buildOrder[index]);
        }

        public static void LoadLevelAdditive(string name)
        {
            SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(name);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(name, SceneManagement.LoadSceneMode.Additive);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;

        static string FilePath
        {
            get { return Path.Combine(Application.DataFolder, "playerprefs.json"); }
        }

        static Dictionary<string, object> Store
        {
            get
            {
                if (store == null)
                {
                    store = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        {
                            JsonElement e = p.Value;
                            store[p.Name] = e.ValueKind == JsonValueKind.String ? e.GetString() : e.TryGetInt32(out int i) ? i : (object)e.GetSingle();
                        }
                    }
                }
                return store;
            }
        }

        public static void Reload()
        {
            store = null;
        }

        public static void SetInt(string key, int value) { Store[key] = value; }
        public static void SetFloat(string key, float value) { Store[key] = value; }
        public static void SetString(string key, string value) { Store[key] = value ?? ""; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Store.TryGetValue(key, out object v) && v is int i ? i : v is float f ? (int)f : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Store.TryGetValue(key, out object v) && v is float f ? f : v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Store.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Store.Remove(key);
        }

        public static void Save()
        {
            if (store != null)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
            }
        }
    }

    public enum TouchPhase
    {
        Began,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();
        static readonly List<Touch> touchList = new List<Touch>();
        // Button 0 held down by a drag over the frames between Press and Release.
        static bool held;
        public static Vector3 mousePosition;
        public static Vector3 acceleration = new Vector3(0, 0, -1);
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static void Tap(Vector2 at)
        {
            mousePosition = at;
            buttonsDown.Add(0);
            buttonsUp.Add(0);
            touchList.Add(new Touch { position = at, phase = TouchPhase.Began, tapCount = 1 });
        }

        // A drag: the finger goes down, moves with the button held over the next frames, and comes up.
        public static void Press(Vector2 at)
        {
            mousePosition = at;
            held = true;
            buttonsDown.Add(0);
            touchList.Add(new Touch { position = at, phase = TouchPhase.Began, tapCount = 1 });
        }

        public static void MoveTo(Vector2 at)
        {
            // Each MoveTo and Release adds a touch of its own, so touchCount counts this frame's
            // touch events, not fingers, and these touches carry the default phase Began; Unity
            // counts the fingers down and reports Moved and Ended phases.
            touchList.Add(new Touch { position = at });
            mousePosition = at;
        }

        public static void Release()
        {
            held = false;
            buttonsUp.Add(0);
            touchList.Add(new Touch { position = mousePosition });
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
            touchList.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
        public static bool GetMouseButton(int button) { return buttonsDown.Contains(button) || button == 0 && held; }
        public static int touchCount { get { return touchList.Count; } }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97, F = 102, H = 104, O = 111, P = 112, R = 114, S = 115, W = 119,
        LeftShift = 304
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 320f;
        public static int sleepTimeout;

        /// <summary>
        /// The full argument is ignored; Unity also sets full-screen mode from it.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Host Device"; } }
        public static string deviceUniqueIdentifier { get { return "host-device-0001"; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Does nothing; Unity switches to the given quality level.
        /// </summary>
        public static void SetQualityLevel(int index)
        {
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs; Unity vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }
}
