// Stand-in for Unity's scene management (UnityEngine.SceneManagement): scenes are built by the host's scene table.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool allowSceneActivation = true;
        /// <summary>
        /// A handler added after Complete has run is never called here; Unity calls a handler added
        /// to an already finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        public virtual bool isDone
        {
            get { return done; }
        }

        internal void Complete()
        {
            done = true;
            if (completed != null)
            {
                completed(this);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal SceneData data;

        internal Scene(SceneData d)
        {
            data = d;
        }

        public string name
        {
            get { return data != null ? data.name : null; }
        }

        public int buildIndex
        {
            get { return data != null ? SceneManager.BuildIndex(data.name) : -1; }
        }

        public bool isLoaded
        {
            get { return data != null && data.loaded; }
        }

        public int handle
        {
            get { return data != null ? data.handle : 0; }
        }

        public bool IsValid()
        {
            return data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            // On an invalid scene this throws a NullReferenceException, because data is null;
            // Unity throws an ArgumentException for an invalid scene.
            return data.roots.ToArray();
        }

        internal void AddRoot(GameObject go)
        {
            if (data != null && !data.roots.Contains(go))
            {
                data.roots.Add(go);
            }
        }

        internal void RemoveRoot(GameObject go)
        {
            if (data != null)
            {
                data.roots.Remove(go);
            }
        }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return handle; }
    }

    internal class SceneData
    {
        static int next = 1;
        public string name;
        public bool loaded = true;
        public int handle = next++;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public static class SceneManager
    {
        // The host's scene table: for a scene name, the action that creates its root objects (null: not in the table).
        public static Func<string, Action> sceneTable = name => null;
        public static List<string> buildOrder = new List<string>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static SceneData active;
        internal static Scene dontDestroyScene = new Scene(new SceneData { name = "DontDestroyOnLoad" });
        internal static Scene buildingScene;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> queue = new List<(string, LoadSceneMode, AsyncOperation)>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static int BuildIndex(string name)
        {
            return buildOrder.IndexOf(name);
        }

        public static IEnumerable<GameObject> AllLiveObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (SceneData s in scenes.Concat(new[] { dontDestroyScene.data }).ToArray())
            {
                foreach (GameObject root in s.roots.ToArray())
                {
                    foreach (Transform t in root.transform.SelfAndDescendants(true))
                    {
                        if (t.gameObject)
                        {
                            all.Add(t.gameObject);
                        }
                    }
                }
            }
            return all;
        }

        public static int sceneCount
        {
            get { return scenes.Count; }
        }

        public static Scene GetActiveScene()
        {
            if (active == null)
            {
                active = new SceneData { name = "" };
                scenes.Add(active);
            }
            return new Scene(active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            Scene old = GetActiveScene();
            active = scene.data;
            if (activeSceneChanged != null)
            {
                activeSceneChanged(old, scene);
            }
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(scenes[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(scenes.FirstOrDefault(s => s.name == name));
        }

        public static Scene CreateScene(string name)
        {
            SceneData d = new SceneData { name = name };
            scenes.Add(d);
            return new Scene(d);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            go.MoveToScene(scene);
        }

        public static void LoadScene(string name)
        {
            LoadScene(name, LoadSceneMode.Single);
        }

        public static void LoadScene(int index)
        {
            LoadScene(buildOrder[index]);
        }

        public static void LoadScene(string name, LoadSceneMode mode)
        {
            queue.Add((name, mode, new AsyncOperation()));
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            return LoadSceneAsync(name, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            queue.Add((name, mode, op));
            return op;
        }

        public static bool UnloadScene(string name)
        {
            return UnloadSceneAsync(name) != null;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            // The scene is unloaded, and the returned operation is already done, before this
            // returns, and even the last loaded scene is unloaded; Unity unloads over later frames
            // and gives null rather than unload the last loaded scene.
            SceneData d = scenes.FirstOrDefault(s => s.name == name);
            if (d == null)
            {
                return null;
            }
            Unload(d);
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        static void Unload(SceneData d)
        {
            foreach (GameObject go in d.roots.ToArray())
            {
                PlayerLoop.DestroyNow(go);
            }
            d.loaded = false;
            scenes.Remove(d);
            if (active == d)
            {
                active = scenes.FirstOrDefault();
            }
            if (sceneUnloaded != null)
            {
                sceneUnloaded(new Scene(d));
            }
        }

        internal static void ProcessLoads()
        {
            while (queue.Count > 0)
            {
                (string name, LoadSceneMode mode, AsyncOperation op) = queue[0];
                if (!op.allowSceneActivation)
                {
                    return;
                }
                queue.RemoveAt(0);
                Build(name, mode);
                op.Complete();
            }
        }

        // Ends every scene, the DontDestroyOnLoad one too, and starts the clock again: a fresh start in the same process.
        public static void Reset()
        {
            foreach (SceneData s in scenes.ToArray())
            {
                Unload(s);
            }
            foreach (GameObject go in dontDestroyScene.data.roots.ToArray())
            {
                PlayerLoop.DestroyNow(go);
            }
            queue.Clear();
            active = null;
            Time.Reset();
            PlayerPrefs.Reload();
            PlayerLoop.quitRequested = false;
        }

        // Builds a scene at once, as a load does at the start of the next frame.
        public static Scene Build(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in scenes.ToArray())
                {
                    Unload(s);
                }
                Time.levelLoadTime = Time.time;
            }
            SceneData d = new SceneData { name = name };
            scenes.Add(d);
            if (mode == LoadSceneMode.Single || active == null)
            {
                active = d;
            }
            // A name not in the table still gives a new empty scene, after a Single load has
            // already unloaded the others; Unity logs an error for a scene not in the build and
            // loads nothing.
            Action build = sceneTable(name);
            if (build == null)
            {
                Debug.Log("Scene '" + name + "' is not in the host's scene table: loaded empty.");
            }
            buildingScene = new Scene(d);
            PlayerLoop.deferAwake++;
            try
            {
                if (build != null)
                {
                    build();
                }
                PlayerLoop.FillReferences(d.roots.ToArray());
            }
            finally
            {
                PlayerLoop.deferAwake--;
                buildingScene = default(Scene);
            }
            PlayerLoop.WakeDeferred();
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded != null ? sceneLoaded.GetInvocationList() : new Delegate[0])
            {
                try
                {
                    handler(new Scene(d), mode);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            return new Scene(d);
        }
    }
}
