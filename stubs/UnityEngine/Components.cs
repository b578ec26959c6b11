// Stand-in for the Unity engine (UnityEngine): plain physics, cameras, renderers, animation, particles and audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;
        public float maxAngularVelocity = 7f;

        /// <summary>
        /// Only velocity moves the body here: gravity, drag and mass play no part, and only
        /// FreezeAll holds it still.
        /// </summary>
        internal void Step(float dt)
        {
            if (!isKinematic && constraints != RigidbodyConstraints.FreezeAll)
            {
                transform.position += velocity * dt;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>
        /// Always a unit box at the transform's position, unlike Unity's world-space bounds of the
        /// shape.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.one); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public new Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class SphereCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class WheelCollider : Collider
    {
    }

    public struct ContactPoint
    {
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        /// <summary>
        /// Always one empty contact, with no point or normal to read.
        /// </summary>
        public ContactPoint[] contacts = new ContactPoint[] { new ContactPoint() };

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return collider.attachedRigidbody; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        public static int NameToLayer(string name)
        {
            // Other names get a layer from 8 to 31 from the name's string hash; Unity uses the
            // project's layers and answers -1 for unknown names.
            return name == "Default" ? 0 : Math.Abs(name.GetHashCode()) % 24 + 8;
        }

        public static int GetMask(params string[] names)
        {
            return names.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
        }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    // Nothing is simulated: a ray meets the nearest solid box collider on its way (boxes are axis-aligned); a sphere cast meets every solid box
    // of its mask's layers within its radius of its way; other sweeps meet nothing.
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // How far along the ray it enters the box, or -1 when it misses the box within maxDistance.
        static float Meets(Bounds b, Vector3 origin, Vector3 direction, float maxDistance)
        {
            float near = 0f, far = maxDistance;
            for (int i = 0; i < 3 && near <= far; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i])
                    {
                        near = far + 1f;
                    }
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }

        /// <summary>
        /// layerMask is ignored and only boxes count; the normal is the reversed ray, and a ray
        /// starting inside a box hits it at 0, which Unity skips.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default(RaycastHit);
            direction = direction.normalized;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float near = Meets(box.bounds, origin, direction, maxDistance);
                if (box.enabled && !box.isTrigger && near >= 0f && (hit.collider == null || near < hit.distance))
                {
                    hit = new RaycastHit { collider = box, distance = near, point = origin + direction * near, normal = -direction };
                }
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }

        // The sphere meets a box where its centre's ray meets the box grown by the radius on every side.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            direction = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Bounds b = box.bounds;
                // The grown box's square corners reach √3 radii from the box, farther than Unity's
                // rounded sweep.
                float near = Meets(new Bounds(b.center, b.size + Vector3.one * 2f * radius), origin, direction, maxDistance);
                if (box.enabled && !box.isTrigger && (layerMask & 1 << box.gameObject.layer) != 0 && near >= 0f)
                {
                    hits.Add(new RaycastHit { collider = box, distance = near, point = origin + direction * near, normal = -direction });
                }
            }
            return hits.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public bool useOcclusionCulling = true;

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        public static Camera main
        {
            get
            {
                // Without a MainCamera tag any camera is used, where Unity answers null.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : Object.FindObjectOfType<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            // No projection: local x and y become 10 pixels per unit about the screen centre, so
            // for an unscaled camera a point 2 units right sits at x 980 on a 1920-wide screen, at
            // any distance.
            return new Vector3(Screen.width * 0.5f + local.x * 10f, Screen.height * 0.5f + local.y * 10f, local.z);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public float spatialBlend;
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material[] materials = new Material[] { new Material() };

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.one); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public float length;
        internal int hash;

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == hash;
        }

        public int nameHash
        {
            get { return hash; }
        }

        public int shortNameHash
        {
            get { return hash; }
        }

        public int fullPathHash
        {
            get { return hash; }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        int stateHash;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;

        /// <summary>
        /// string.GetHashCode gives these values, so they are not Unity's fixed hashes.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            parameters[StringToHash(name)] = value;
            if (value && !was && runtimeAnimatorController != null)
            {
                AnimatorState to = runtimeAnimatorController.states.Find(st => st.whenTrue == name);
                if (to != null)
                {
                    Enter(to);
                }
            }
        }

        // The controller's state machine, plainly: a state whose bool turns true is entered, its behaviours get OnStateEnter,
        // and after its length it is left (OnStateExit) for its next state.
        AnimatorState current;

        void Enter(AnimatorState to)
        {
            AnimatorState from = current;
            current = to;
            // stateHash changes first, so from's OnStateExit gets the new state's info, where
            // Unity passes the exiting state's.
            stateHash = StringToHash(to.name);
            if (from != null)
            {
                from.behaviours.ForEach(b => b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0));
            }
            to.behaviours.ForEach(b => b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0));
            AnimatorState next = runtimeAnimatorController.states.Find(st => st.name == to.next);
            if (next != null)
            {
                PlayerLoop.Schedule(Time.time + to.length, () =>
                {
                    if (this && gameObject.activeInHierarchy && current == to)
                    {
                        Enter(next);
                    }
                });
            }
        }
        public bool GetBool(string name) { return parameters.TryGetValue(StringToHash(name), out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        /// <summary>
        /// Stored as a true bool that is never reset and starts no state, unlike Unity, which
        /// consumes triggers.
        /// </summary>
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { stateHash = StringToHash(stateName); }
        public void StopPlayback() { }
        /// <summary>
        /// Always reports normalizedTime 1 and length 1, whatever the state's length or time spent;
        /// layer is ignored.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { hash = stateHash, normalizedTime = 1f, length = 1f }; }
    }

    // A state of an animator controller asset: entered when the bool whenTrue turns true or from the state before it.
    public class AnimatorState
    {
        public string name;
        public string whenTrue;
        public float length = 1f;
        public string next;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationState this[string name]
        {
            get { return new AnimationState(); }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isEmitting { get { return isPlaying; } }
        public int particleCount { get; private set; }
        public EmissionModule emission = new EmissionModule();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }

        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float remainingLifetime;
        }

        public class EmissionModule
        {
            public bool enabled = true;
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class GUI
    {
        public static void Box(Rect position, string text) { }
    }

    public static class Caching
    {
        static readonly HashSet<string> cached = new HashSet<string>();

        public static bool ready
        {
            get { return true; }
        }

        public static bool CleanCache()
        {
            cached.Clear();
            return true;
        }

        public static bool IsVersionCached(string url, int version)
        {
            // Nothing ever adds to the set, so this always answers false.
            return cached.Contains(url + "#" + version);
        }
    }
}
