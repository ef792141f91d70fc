// Stand-in for the Unity engine (UnityEngine and its UI, SceneManagement and SocialPlatforms
// namespaces), which does not run here. It holds only the members that src/, the example and the
// tests call, doing plainly what the engine does. Engine, which runs the frames, is the host's side.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }

    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public enum ForceMode { Impulse }

    public struct Color
    {
        public static Color red;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => System.MathF.Sqrt(Dot(this, this));
        /// <summary>
        /// A zero vector divides by zero here and gives NaN components, unlike Unity, which returns
        /// the zero vector when the magnitude is too small to normalize.
        /// </summary>
        public Vector3 normalized => this / magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 to = target - current;
            return to.magnitude <= maxDistanceDelta ? target : current + to.normalized * maxDistanceDelta;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Rotates z degrees around z, then x around x, then y around y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * System.MathF.PI / 360f, s = System.MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, System.MathF.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// No equality operator is overridden here, so a destroyed object still compares as
        /// non-null, unlike Unity, where a destroyed object compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.doomed.Add(obj);
        }

        // Clones the original's GameObject with its components and children; the clone starts active.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The clone keeps the original's name and is always made active, unlike Unity, which
            // adds (Clone) to the name and keeps the clone of an inactive original inactive.
            GameObject clone = Clone(original as GameObject ?? (original as Component).gameObject, null);
            clone.activeSelf = true;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T ?? clone.GetComponent<T>();
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components)
            {
                clone.components.Add(component.CopyTo(clone));
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// The new component's Awake waits for the next frame's Awake pass, unlike Unity, which
        /// calls it inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ??
            transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal Component CopyTo(GameObject owner)
        {
            // A shallow copy, so fields that point at other objects of the cloned hierarchy still
            // point at the original's, unlike Unity, which remaps them to the clone's.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // A new parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// The viewport point is ignored and the ray always leaves along the camera's forward,
        /// unlike Unity, which aims it through that point of the view.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }

    // Every collider is a sphere around its transform.
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // An impulse on a body of mass 1.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
            {
                foreach (Collider c in o.components.OfType<Collider>().Where(c => c.enabled))
                {
                    Vector3 toCentre = o.transform.position - ray.origin;
                    float along = Vector3.Dot(toCentre, ray.direction);
                    float inside = c.radius * c.radius - (Vector3.Dot(toCentre, toCentre) - along * along);
                    if (inside < 0) continue;
                    // The near side of the sphere, or the far side when the ray starts inside it.
                    float half = System.MathF.Sqrt(inside);
                    float distance = along >= half ? along - half : along + half;
                    if (distance >= 0 && distance <= nearest)
                    {
                        nearest = distance;
                        hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, collider = c };
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Gyroscope
    {
        public bool enabled;
        public Vector3 rotationRateUnbiased;
    }

    // Buttons and the gyro are set by the host for each frame.
    public static class Input
    {
        public static readonly Gyroscope gyro = new Gyroscope();
        static string[] held = new string[0], down = new string[0];
        /// <summary>
        /// A button name that is not set up gives false here, unlike Unity, which throws.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        internal static void Hold(string[] buttons)
        {
            down = buttons.Except(held).ToArray();
            held = buttons;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / System.MathF.PI;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        public static event System.Action quitting;
        /// <summary>
        /// Only raises quitting and the program keeps running, unlike a Unity build, which also
        /// closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // The host's side, not Unity's: the objects of the scene, the build indexes of the scenes, and
    // the frame.
    public static class Engine
    {
        public static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static int? sceneToLoad;

        // Runs one frame with the buttons held. endOfFrame is the host's turn (drawing, UI button
        // presses), after the scripts' Update and the destroys and before a scene load.
        public static void Frame(float deltaTime, string[] buttons, System.Action endOfFrame = null)
        {
            Time.deltaTime = deltaTime;
            Input.Hold(buttons);
            foreach (string message in new[] { "Awake", "Start", "Update" })
            {
                foreach (GameObject o in objects.ToArray())
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        if (!o.activeInHierarchy) break;
                        bool enabled = (c as Behaviour)?.enabled ?? false;
                        if (message == "Awake" ? c.awake : message == "Start" ? c.started || !enabled : !c.started || !enabled) continue;
                        c.awake = true;
                        c.started |= message == "Start";
                        Send(c, message);
                    }
                }
            }
            foreach (Object o in doomed)
            {
                if (o is GameObject g) Remove(g);
                else ((Component)o).gameObject.components.Remove((Component)o);
            }
            doomed.Clear();
            endOfFrame?.Invoke();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                objects.Clear();
                doomed.Clear();
                scenes[index]();
            }
        }

        // Calls a script's message by name, as Unity does; an exception is logged and the frame goes on.
        static void Send(Component c, string message)
        {
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(c.GetType().Name + "." + message + ": " + e.InnerException.Message);
            }
        }

        static void Remove(GameObject o)
        {
            objects.Remove(o);
            foreach (Transform child in o.transform.children.ToArray()) Remove(child.gameObject);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame, in place of every object there is.
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(System.Action<bool> callback);
    }
}

// Stand-in for TextMeshPro, which only a using names.
namespace TMPro { }
