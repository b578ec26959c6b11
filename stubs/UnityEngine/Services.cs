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
        public static float fixedDeltaTime = PlayerLoop.FrameTime;
        public static float maximumDeltaTime = 0.3333333f;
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

        public static float unscaledDeltaTime
        {
            get { return PlayerLoop.FrameTime; }
        }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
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

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static TextWriter output = Console.Out;
        public static bool isDebugBuild = false;

        public static void Log(object message)
        {
            output.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogError(object message, Object context)
        {
            Log(message);
        }

        public static void LogException(Exception ex)
        {
            Log("Exception: " + ex);
        }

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

    public enum SystemLanguage
    {
        English = 10
    }

    public static class Application
    {
        public static int targetFrameRate = 30;
        public static bool runInBackground;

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

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static NetworkReachability internetReachability
        {
            get { return string.IsNullOrEmpty(GameServer) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static string version = "1.0";
        public static string identifier = "com.game.parking";
        public static string productName = "Game";
        public static string bundleIdentifier { get { return identifier; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.Quit();
        }

        public static string loadedLevelName
        {
            get { return SceneManagement.SceneManager.GetActiveScene().name; }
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

        public static void DeleteAll()
        {
            Store.Clear();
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
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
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
        public static bool multiTouchEnabled;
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
            touchList.Add(new Touch { position = at, deltaPosition = at - (Vector2)mousePosition, phase = TouchPhase.Moved });
            mousePosition = at;
        }

        public static void Release()
        {
            held = false;
            buttonsUp.Add(0);
            touchList.Add(new Touch { position = mousePosition, phase = TouchPhase.Ended });
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
            touchList.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
        public static bool GetMouseButton(int button) { return buttonsDown.Contains(button) || button == 0 && held; }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int i) { return touchList[i]; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButton(string name) { return false; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304,
        Mouse0 = 323
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 320f;
        public static int sleepTimeout;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen = true;

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Host Device"; } }
        public static string deviceName { get { return "host"; } }
        public static string deviceUniqueIdentifier { get { return "host-device-0001"; } }
        public static string operatingSystem { get { return "Android OS 10 / API-29"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }

    public static class QualitySettings
    {
        static int level = 5;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }
}
