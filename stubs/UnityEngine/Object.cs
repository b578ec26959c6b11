// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            // The runtime's identity hash code stands in for the ID. Unlike Unity's instance IDs,
            // these are not guaranteed to be unique, so two live objects can report the same ID.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj)
            {
                return;
            }
            if (t > 0f)
            {
                PlayerLoop.Schedule(Time.time + t, () => Destroy(obj));
                return;
            }
            PlayerLoop.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go)
            {
                go = go.transform.root.gameObject;
                go.MoveToScene(SceneManager.dontDestroyScene);
                if (PlayerLoop.placeholders.TryGetValue(go, out List<GameObject> list))
                {
                    list.ForEach(p => p.MoveToScene(SceneManager.dontDestroyScene));
                }
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)PlayerLoop.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)PlayerLoop.Clone(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)PlayerLoop.Clone(original, null, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return PlayerLoop.Clone(original, null, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in SceneManager.AllLiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        DontSave = 52
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal Scene sceneRef;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Transform t = new Transform();
            t.Attach(this);
            components.Add(t);
            sceneRef = SceneManager.buildingScene.IsValid() ? SceneManager.buildingScene : SceneManager.GetActiveScene();
            sceneRef.AddRoot(this);
            foreach (Type type in types)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return !transform.root.gameObject.isAsset;
            }
        }

        internal void MoveToScene(Scene s)
        {
            sceneRef.RemoveRoot(this);
            sceneRef = s;
            s.AddRoot(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfFlag = value;
            bool nowActive = activeInHierarchy;
            if (wasActive != nowActive)
            {
                PlayerLoop.ActiveChanged(this, nowActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c;
            if (type == typeof(RectTransform))
            {
                RectTransform rt = new RectTransform();
                Transform old = transform;
                rt.CopyFrom(old);
                components[0] = rt;
                rt.Attach(this);
                return rt;
            }
            c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            PlayerLoop.InitSerializedFields(c);
            components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type rt in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (rt != null && GetComponent(rt) == null)
                    {
                        AddComponent(rt);
                    }
                }
            }
            PlayerLoop.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return transform.GetComponentInParent<T>();
        }

        /// <summary>
        /// options is ignored here. When no MonoBehaviour on the object has the method, nothing is
        /// logged, whereas Unity logs an error for RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    PlayerLoop.CallByName(mb, methodName, value);
                }
            }
        }

        public static GameObject Find(string name)
        {
            // Only the last segment of a slash path is compared, so "A/B" returns the first active
            // object named B anywhere. Unity instead follows the path down the hierarchy.
            string[] path = name.Split('/');
            foreach (GameObject go in SceneManager.AllLiveObjects())
            {
                if (go.activeInHierarchy && go.name == path[path.Length - 1])
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined just yields an empty array here, and null from
            // FindGameObjectWithTag. Unity throws a UnityException for a tag missing from the tag
            // manager.
            return SceneManager.AllLiveObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour mb)
                {
                    PlayerLoop.EnabledChanged(mb, value);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<PlayerLoop.Timer> invokes = new List<PlayerLoop.Timer>();

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { PlayerLoop.ConvertArg(value, m.GetParameters()[0].ParameterType) };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.root != null && co.root.GetType().Name.Contains("<" + methodName + ">"))
                {
                    co.Stop();
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new PlayerLoop.Timer { owner = this, method = methodName, due = Time.time + time, repeat = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new PlayerLoop.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(t => t.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only constructs the instance. Awake and OnEnable are not sent and serialized fields
            // are not filled, unlike Unity's CreateInstance, which calls Awake and OnEnable.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        internal void CopyFrom(Transform t)
        {
            parentRef = t.parentRef;
            children.AddRange(t.children);
            foreach (Transform c in children)
            {
                c.parentRef = this;
            }
            if (parentRef != null)
            {
                parentRef.children[parentRef.children.IndexOf(t)] = this;
            }
            localPos = t.localPos;
            localRot = t.localRot;
            scale = t.scale;
        }

        public Transform parent
        {
            get { return parentRef; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRef)
            {
                return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentRef != null)
            {
                parentRef.children.Remove(this);
            }
            else
            {
                gameObject.sceneRef.RemoveRoot(gameObject);
            }
            parentRef = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.isAsset = p.gameObject.isAsset;
            }
            else
            {
                // Unparenting always puts the object into the active scene. In Unity it stays in
                // the scene its former hierarchy belonged to.
                gameObject.sceneRef = SceneManager.GetActiveScene();
                gameObject.sceneRef.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive)
            {
                PlayerLoop.ActiveChanged(gameObject, nowActive);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentRef != null)
                {
                    t = t.parentRef;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parentRef != null ? parentRef.children.IndexOf(this) : 0;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentRef != null)
            {
                parentRef.children.Remove(this);
                parentRef.children.Insert(Mathf.Clamp(index, 0, parentRef.children.Count), this);
            }
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        internal IEnumerable<Transform> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform c in children.ToArray())
            {
                foreach (Transform d in c.SelfAndDescendants(includeInactive))
                {
                    yield return d;
                }
            }
        }

        public new T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants(includeInactive).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }

        public new T GetComponentInParent<T>()
        {
            // Components on inactive GameObjects are found too. Unity's GetComponentInParent
            // without includeInactive skips inactive objects.
            for (Transform t = this; t != null; t = t.parentRef)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null))
                {
                    return c;
                }
            }
            return default(T);
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 lossyScale
        {
            get { return parentRef != null ? Vector3.Scale(parentRef.lossyScale, scale) : scale; }
        }

        public Vector3 position
        {
            get { return parentRef != null ? parentRef.TransformPoint(localPos) : localPos; }
            set { localPos = parentRef != null ? parentRef.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentRef != null ? parentRef.rotation * localRot : localRot; }
            set { localRot = parentRef != null ? Quaternion.Inverse(parentRef.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }

        public void Translate(Vector3 t, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * t : t;
        }

        public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                localRot = localRot * Quaternion.Euler(euler);
            }
            else
            {
                rotation = Quaternion.Euler(euler) * rotation;
            }
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRot = localRot * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(d);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;

        public Rect rect
        {
            // Anchors and pivot are ignored, so the rect always sits at the origin with sizeDelta
            // as its size. In Unity the rect is offset by the pivot and sized by the anchors as
            // well.
            get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); }
        }
    }
}
