// Plain stand-in for the Unity engine API that src/ calls (Unity is a whole engine and is not rebuilt).
// Objects live in the active scene; Engine is the stand-in's own player loop, which the host drives
// frame by frame: Awake, Start, Update, due Invoke calls and coroutines, OnGUI, then a scene swap.
// No rendering and no physics simulation: the host hands in contacts and the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

    public class Object {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            // The clone's scripts get Awake and Start on the next frame rather than during the
            // call as in Unity. Their fields are shallow copies still pointing at the original's
            // objects, whereas Unity remaps references within the copied hierarchy.
            GameObject clone = original.Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>Removes the object and its children; their timers and coroutines end.</summary>
        public static void Destroy(GameObject obj) {
            // Destruction takes effect at once here, within the calling frame, and later Find
            // calls miss the object. Unity instead waits until the end of the current frame.
            obj.destroyed = true;
            obj.transform.parent = null;
            Engine.objects.Remove(obj);
            foreach (Transform child in obj.transform.children.ToList()) Destroy(child.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Active objects only; for GameObject, the objects themselves.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        private bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike in Unity, changing the active flag calls no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() {
            // The new script's Awake runs on the next Engine.Frame, not inside AddComponent as in
            // Unity.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method of that name, private ones too, on each script of the object.</summary>
        public void SendMessage(string methodName, object value = null) {
            // A method name that no script has is silently skipped, whereas Unity's default
            // SendMessage logs an error for a missing receiver.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) script.Call(methodName, value);
        }

        /// <summary>
        /// Matches on the plain name only; a path with slashes, which Unity walks through the
        /// hierarchy, finds nothing here.
        /// </summary>
        public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(o => o.name == name);

        /// <summary>Stand-in only: takes the object and its children out of the scene, as a prefab asset.</summary>
        public GameObject AsPrefab() {
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.AsPrefab();
            return this;
        }

        internal GameObject Clone(Transform parent) {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => !(c is Transform))) {
                Component twin = component.Copy();
                twin.gameObject = copy;
                copy.components.Add(twin);
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() {
            Component copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour script) script.awoken = script.started = false;
            return copy;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.timers.Add(new Engine.Timer(this, methodName, Time.time + time, -1));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer(this, methodName, Time.time + time, repeatRate));

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName, null));

        /// <summary>Runs the routine up to its first yield now; the loop resumes it later.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });

        internal object Call(string methodName, object value) {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || gameObject.destroyed) return null;
            return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    /// <summary>Stand-in only: the player loop and the scene list, which the host drives.</summary>
    public static class Engine {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static int frameCount;

        internal class Timer {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float due;
            public readonly float period;
            public Timer(MonoBehaviour owner, string method, float due, float period) {
                this.owner = owner; this.method = method; this.due = due; this.period = period;
            }
        }

        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        /// <summary>Swaps in the named scene now, built by the builder registered for it.</summary>
        public static void Load(string scene) {
            Action build = scenes[scene];
            foreach (GameObject o in objects) o.destroyed = true;
            objects = new List<GameObject>();
            timers.Clear();
            routines.Clear();
            SceneManager.active = new Scene { name = scene };
            build();
        }

        public static void Frame(float unscaledDeltaTime) {
            frameCount++;
            Time.unscaledDeltaTime = unscaledDeltaTime;
            Time.time += unscaledDeltaTime * Time.timeScale;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken)) { script.awoken = true; script.Call("Awake", null); }
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started)) { script.started = true; script.Call("Start", null); }
            foreach (MonoBehaviour script in Scripts()) script.Call("Update", null);
            foreach (Timer timer in timers.ToList().Where(t => t.due <= Time.time)) {
                if (timer.period < 0 || timer.owner.gameObject.destroyed) timers.Remove(timer); else timer.due += timer.period;
                timer.owner.Call(timer.method, null);
            }
            foreach (Routine routine in routines.ToList().Where(r => r.resumeAt <= Time.time && r.frame != frameCount)) {
                if (routine.owner.gameObject.destroyed) routines.Remove(routine); else Step(routine);
            }
            GUI.labels.Clear();
            foreach (MonoBehaviour script in Scripts()) script.Call("OnGUI", null);
            Input.buttonDown = Input.buttonUp = false;
            if (SceneManager.pending != null) {
                string scene = SceneManager.pending;
                SceneManager.pending = null;
                Load(scene);
            }
        }

        private static List<MonoBehaviour> Scripts() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        /// <summary>A WaitForSeconds resumes after that much scaled time; anything else next frame.</summary>
        internal static void Step(Routine routine) {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routine.frame = frameCount;
            routines.Add(routine);
        }
    }

    /// <summary>Enumerates its children, as in Unity.</summary>
    public class Transform : Component, IEnumerable {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                // Position is not stored relative to the parent here. A child keeps its own world
                // position and does not move with its parent, unlike in Unity.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            rotation = rotation * Quaternion.AngleAxis(yAngle, new Vector3(0, 1, 0))
                * Quaternion.AngleAxis(xAngle, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(zAngle, Vector3.forward);
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Renderer : Behaviour { }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public class LineRenderer : Renderer {
        public Material material;
        public Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public int numCapVertices, numCornerVertices;
        public void SetPositions(Vector3[] positions) => this.positions = positions;
    }

    public class Material : Object { }

    /// <summary>No animation is played: triggers are accepted and nothing else happens.</summary>
    public class Animator : Behaviour {
        public void SetTrigger(string name) { }
    }

    /// <summary>An orthographic camera: orthographicSize is half the screen's height in world units.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public Ray ScreenPointToRay(Vector3 pos) {
            float scale = 2 * orthographicSize / Screen.height;
            Vector3 offset = new Vector3((pos.x - Screen.width / 2f) * scale, (pos.y - Screen.height / 2f) * scale, 0);
            return new Ray(transform.position + offset, Vector3.forward);
        }
    }

    public class Collision2D {
        public readonly GameObject gameObject;
        public Collision2D(GameObject other) => gameObject = other;
        public Transform transform => gameObject.transform;
    }

    public class WaitForSeconds {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation {
        /// <summary>
        /// Always done here: the web request has already finished inside SendWebRequest, unlike
        /// Unity, where it completes over later frames.
        /// </summary>
        public virtual bool isDone => true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static Vector2 operator *(float d, Vector2 v) => v * d;
        /// <summary>
        /// Compares exactly, whereas Unity's == treats vectors within a tiny distance as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator /(Vector3 v, float d) => new Vector3(v.x / d, v.y / d, v.z / d);
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            float half = angle * Mathf.Deg2Rad / 2, sin = (float)Math.Sin(half);
            Vector3 unit = axis / Vector3.Distance(axis, Vector3.zero);
            return new Quaternion(unit.x * sin, unit.y * sin, unit.z * sin, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public static class Time {
        public static float timeScale = 1f;
        public static float unscaledDeltaTime;
        /// <summary>Scaled time since the start, which Invoke and WaitForSeconds count.</summary>
        public static float time;
    }

    /// <summary>The host sets the pointer and the button's edges for one frame.</summary>
    public static class Input {
        public static Vector3 mousePosition;
        public static bool buttonDown, buttonUp;
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
    }

    public static class Random {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180 / PI;
        public const float Deg2Rad = PI / 180;
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Screen {
        /// <summary>
        /// Fixed size in this stub; in Unity these report the real screen.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Application {
        /// <summary>
        /// Setting this changes nothing in this stub, where the host fixes the frame time at 60 per
        /// second; in Unity it sets the target frame rate.
        /// </summary>
        public static int targetFrameRate = -1;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState {
        public Color textColor;
    }

    public class GUIStyle {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Keeps the labels of the last frame, so the host can print them.</summary>
    public static class GUI {
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void DeleteAll() => values.Clear();
    }
}
