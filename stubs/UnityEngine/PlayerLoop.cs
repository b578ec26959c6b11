// Stand-in for the Unity player loop: lifecycle messages by reflection, frames, coroutines, Invoke, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<GameObject, List<GameObject>> placeholders = new Dictionary<GameObject, List<GameObject>>();
        static readonly List<Timer> scheduled = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static bool quitRequested;
        internal static int deferAwake;
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public Action action;
        }

        // A prefab: an object outside every scene that only Instantiate brings to life.
        public static GameObject Asset(GameObject go)
        {
            go.sceneRef.RemoveRoot(go);
            go.sceneRef = default(Scene);
            go.isAsset = true;
            return go;
        }

        internal static void Schedule(float due, Action action)
        {
            scheduled.Add(new Timer { due = due, action = action });
        }

        public static MethodInfo FindMethod(Type type, string name)
        {
            (Type, string) key = (type, name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.Static)
                        .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                }
                methods[key] = m;
            }
            return m;
        }

        public static object ConvertArg(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new[] { ConvertArg(arg, ps[0].ParameterType) };
            object result = m.Invoke(m.IsStatic ? null : mb, args);
            if (result is IEnumerator e)
            {
                mb.StartCoroutine(e);
            }
            return result;
        }

        internal static void Message(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            object[] callArgs = m.GetParameters().Length == 0 ? new object[0] : args;
            try
            {
                object result = m.Invoke(mb, callArgs);
                if (result is IEnumerator e && mb.gameObject.activeInHierarchy)
                {
                    mb.StartCoroutine(e);
                }
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        static bool Live(MonoBehaviour mb)
        {
            return mb && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (deferAwake > 0)
            {
                deferred.Add(mb);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy)
            {
                Message(mb, "OnEnable");
            }
        }

        internal static void WakeDeferred()
        {
            if (deferAwake > 0)
            {
                return;
            }
            MonoBehaviour[] list = deferred.ToArray();
            deferred.Clear();
            foreach (MonoBehaviour mb in list)
            {
                if (mb && mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Transform t in go.transform.SelfAndDescendants(true).ToArray())
            {
                if (t.gameObject != go && !t.gameObject.activeSelfFlag)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (nowActive)
                    {
                        Wake(mb);
                    }
                    else
                    {
                        mb.StopAllCoroutines();
                        if (mb.enabled && mb.awoken)
                        {
                            Message(mb, "OnDisable");
                        }
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (enabled)
            {
                Wake(mb);
            }
            else if (mb.awoken)
            {
                Message(mb, "OnDisable");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToArray())
                {
                    DestroyNow(c.gameObject);
                }
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        mb.CancelInvoke();
                        if (active && mb.enabled && mb.awoken)
                        {
                            Message(mb, "OnDisable");
                        }
                        if (mb.awoken)
                        {
                            Message(mb, "OnDestroy");
                        }
                    }
                    c.destroyed = true;
                }
                if (go.transform.parentRef != null)
                {
                    go.transform.parentRef.children.Remove(go.transform);
                }
                else
                {
                    go.sceneRef.RemoveRoot(go);
                }
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    // Destroying a Transform is silently ignored here, whereas Unity logs an error
                    // for it.
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.CancelInvoke();
                    if (mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy)
                    {
                        Message(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Message(mb, "OnDestroy");
                    }
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return SceneManager.AllLiveObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        public static void Frame()
        {
            SceneManager.ProcessLoads();
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
            MonoBehaviour[] live = LiveBehaviours().ToArray();
            foreach (MonoBehaviour mb in live)
            {
                if (Live(mb) && mb.started)
                {
                    // FixedUpdate runs exactly once per Frame, and each rigidbody steps once by
                    // Time.deltaTime. Unity instead runs FixedUpdate on its own fixed timestep,
                    // which can mean zero or several times in one frame.
                    Message(mb, "FixedUpdate");
                }
            }
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour mb in live)
            {
                if (Live(mb) && mb.started)
                {
                    Message(mb, "Update");
                }
            }
            RunTimers(live);
            RunCoroutines(false);
            foreach (MonoBehaviour mb in live)
            {
                if (Live(mb) && mb.started)
                {
                    Message(mb, "LateUpdate");
                }
            }
            RunCoroutines(true);
            Input.EndFrame();
            FlushDestroy();
            Time.Advance();
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
        }

        static void RunTimers(MonoBehaviour[] live)
        {
            foreach (Timer t in scheduled.ToArray())
            {
                if (Time.time >= t.due)
                {
                    scheduled.Remove(t);
                    t.action();
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                foreach (Timer t in mb.invokes.ToArray())
                {
                    if (!mb || !mb.gameObject.activeInHierarchy || Time.time < t.due || !mb.invokes.Contains(t))
                    {
                        continue;
                    }
                    if (t.repeat >= 0f)
                    {
                        t.due += Math.Max(t.repeat, FrameTime);
                    }
                    else
                    {
                        mb.invokes.Remove(t);
                    }
                    try
                    {
                        CallByName(mb, t.method, null);
                    }
                    catch (TargetInvocationException ex)
                    {
                        Debug.LogException(ex.InnerException);
                    }
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in SceneManager.AllLiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.WaitsForEndOfFrame == endOfFrame && mb.coroutines.Contains(co) && co.Ready())
                    {
                        co.Step();
                    }
                }
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                Message(mb, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
            quitRequested = true;
        }

        public static void InitSerializedFields(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (f.GetValue(target) is Array existing && IsSerializableClass(ft.GetElementType()))
                    {
                        for (int i = 0; i < existing.Length; i++)
                        {
                            if (existing.GetValue(i) == null)
                            {
                                existing.SetValue(Activator.CreateInstance(ft.GetElementType()), i);
                            }
                        }
                    }
                    if (f.GetValue(target) != null)
                    {
                        continue;
                    }
                    if (ft == typeof(string))
                    {
                        f.SetValue(target, "");
                    }
                    else if (ft.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(target, Activator.CreateInstance(ft));
                    }
                    else if (IsSerializableClass(ft) || typeof(Events.UnitySerializedEvent).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        object value = Activator.CreateInstance(ft);
                        f.SetValue(target, value);
                        if (ft.Assembly != typeof(object).Assembly)
                        {
                            InitSerializedFields(value);
                        }
                    }
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return !typeof(Object).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string)
                && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), true);
        }

        // What a scene's inspector would have set: null object references get the scene's own instance or a blank placeholder.
        public static void FillReferences(IEnumerable<GameObject> roots)
        {
            List<MonoBehaviour> all = roots.SelectMany(r => r.transform.SelfAndDescendants(true)).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in all.Where(m => m.GetType().Assembly != typeof(PlayerLoop).Assembly || !(m.GetType().Namespace ?? "").StartsWith("UnityEngine") || m.GetType().Namespace.EndsWith("Extensions")))
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(mb) is Object o && o)
                        {
                            continue;
                        }
                        object value = Placeholder(f.FieldType, f.Name, mb, all);
                        if (value != null)
                        {
                            f.SetValue(mb, value);
                        }
                    }
                }
            }
        }

        static object Placeholder(Type ft, string name, MonoBehaviour owner, List<MonoBehaviour> scene)
        {
            if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract && ft != typeof(Object))
            {
                return null;
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != typeof(PlayerLoop).Assembly)
            {
                return scene.FirstOrDefault(ft.IsInstanceOfType) ?? (MonoBehaviour)Object.FindObjectOfType(ft);
            }
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                // A root of the owner's scene, so the owner's children stay as the scene has them; it follows the owner to DontDestroyOnLoad.
                GameObject go = new GameObject(name);
                if (!placeholders.TryGetValue(owner.transform.root.gameObject, out List<GameObject> list))
                {
                    placeholders[owner.transform.root.gameObject] = list = new List<GameObject>();
                }
                list.Add(go);
                if (ft == typeof(GameObject))
                {
                    go.activeSelfFlag = false;
                    return go;
                }
                if (ft == typeof(Transform))
                {
                    return go.transform;
                }
                if (ft == typeof(RectTransform))
                {
                    return go.AddComponent<RectTransform>();
                }
                if (ft == typeof(UI.Button))
                {
                    new GameObject("Text", typeof(UI.Text)).transform.SetParent(go.transform, false);
                }
                return go.AddComponent(ft);
            }
            if (ft == typeof(Object))
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(ft, true);
            asset.name = name;
            return asset;
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject so)
            {
                // A ScriptableObject is copied shallowly, keeping its name, and no Awake or
                // OnEnable is sent. Unity's Instantiate copies its serialized data, appends
                // "(Clone)" to the name and calls Awake and OnEnable.
                return (Object)CloneObject(so);
            }
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            deferAwake++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (object o in map.Values.ToArray())
                {
                    if (o is Component comp && !(o is Transform))
                    {
                        Remap(comp, map);
                    }
                }
                if (position.HasValue)
                {
                    copy.transform.localPosition = position.Value;
                }
                if (rotation.HasValue)
                {
                    copy.transform.localRotation = rotation.Value;
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
            }
            finally
            {
                deferAwake--;
            }
            WakeDeferred();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.transform.parentRef == null || map.Count > 0 ? source.name : source.name);
            if (map.Count == 0)
            {
                copy.name = source.name + "(Clone)";
            }
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            Transform st = source.transform;
            if (st is RectTransform srt)
            {
                // Only anchoredPosition and sizeDelta are carried over, so the clone's anchorMin,
                // anchorMax and pivot stay zero. Unity's Instantiate copies every RectTransform
                // property.
                RectTransform rt = copy.AddComponent<RectTransform>();
                rt.anchoredPosition = srt.anchoredPosition;
                rt.sizeDelta = srt.sizeDelta;
            }
            copy.transform.localPosition = st.localPosition;
            copy.transform.localRotation = st.localRotation;
            copy.transform.localScale = st.localScale;
            map[st] = copy.transform;
            foreach (Component comp in source.components)
            {
                if (comp is Transform)
                {
                    continue;
                }
                // The copy is shallow. Remap later redirects references into the copied tree and
                // gives the clone its own arrays and generic lists, but other plain class
                // instances held in fields stay shared between original and clone. Unity gives the
                // clone separate copies of serialized class data.
                Component cc = (Component)CloneObject(comp);
                cc.Attach(copy);
                copy.components.Add(cc);
                map[comp] = cc;
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                    typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Coroutine>());
                    typeof(MonoBehaviour).GetField("invokes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Timer>());
                }
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(copy.transform, false);
            }
            foreach (MonoBehaviour mb in copy.components.OfType<MonoBehaviour>())
            {
                if (copy.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            return copy;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CloneObject(object o)
        {
            object copy = memberwiseClone.Invoke(o, null);
            if (copy is Object uo)
            {
                uo.destroyed = false;
            }
            return copy;
        }

        static void Remap(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(target);
                    if (v == null || f.FieldType.IsPrimitive || v is string || f.IsInitOnly && !(v is Events.UnitySerializedEvent))
                    {
                        continue;
                    }
                    if (map.TryGetValue(v, out object mapped))
                    {
                        f.SetValue(target, mapped);
                    }
                    else if (v is Array a && !a.GetType().GetElementType().IsPrimitive)
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                        {
                            object e = na.GetValue(i);
                            if (e != null && map.TryGetValue(e, out object me))
                            {
                                na.SetValue(me, i);
                            }
                        }
                        f.SetValue(target, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType)
                    {
                        IList nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                        {
                            nl.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
                        }
                        f.SetValue(target, nl);
                    }
                    else if (v is Events.UnitySerializedEvent ev)
                    {
                        f.SetValue(target, ev.CloneFor(map));
                    }
                }
            }
        }
    }

    public class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame
        {
            get { return waiting is WaitForEndOfFrame; }
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            switch (waiting)
            {
                case WaitForSeconds w:
                    return Time.time >= waitUntil - 1e-4f;
                case WaitForSecondsRealtime w:
                    return Time.realtimeSinceStartup >= waitUntil - 1e-4f;
                case CustomYieldInstruction c:
                    return !c.keepWaiting;
                case Coroutine co:
                    return co.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    moved = false;
                    stack.Clear();
                }
                if (!moved)
                {
                    if (stack.Count > 0)
                    {
                        stack.Pop();
                    }
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = y;
                if (y is WaitForSeconds ws)
                {
                    waitUntil = Time.time + ws.seconds;
                }
                else if (y is WaitForSecondsRealtime wr)
                {
                    waitUntil = Time.realtimeSinceStartup + wr.waitTime;
                }
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// In Unity, WaitForSecondsRealtime derives from CustomYieldInstruction. Here it is a plain
    /// YieldInstruction that Coroutine.Ready recognises by its type, so testing it for
    /// CustomYieldInstruction or IEnumerator gives false.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }
}
