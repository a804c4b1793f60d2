// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): objects, components, the frame loop,
// Invoke, coroutines, scenes, PlayerPrefs and the calls the game's scripts make, run in plain .NET for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool Dead => destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = ((original as GameObject) ?? ((Component)(Object)original).gameObject).Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects are destroyed here, at the end of the host's frame, and a component
            // passed in stays attached. Unity removes the component.
            if (obj is GameObject g) Engine.toDestroy.Add(g);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag is set that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            List<MonoBehaviour> behaviours = Tree(false).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            List<bool> was = behaviours.Select(b => b.isActiveAndEnabled).ToList();
            activeSelf = value;
            for (int i = 0; i < behaviours.Count; i++) Engine.Refresh(behaviours[i], was[i]);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                Engine.Refresh(b, false);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray();

        // this object and its children, depth first; activeOnly leaves out inactive ones and what is under them
        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(activeOnly)) yield return g;
        }

        /// <summary>
        /// When no script has the method, nothing happens here. Unity logs an error by default
        /// (SendMessageOptions.RequireReceiver).
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, methodName, value == null ? new object[0] : new[] { value });
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + "(Clone)", transform.GetType()) { tag = tag, activeSelf = activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components.Where(c => !(c is Transform))) copy.Attach(c.Copy());
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(copy.transform).name = child.name;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject is null || gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component Copy()
        {
            // Fields are copied member by member, so a reference to another part of the original
            // still points there in the copy. Unity's Instantiate redirects such references to the
            // copy.
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                bool was = isActiveAndEnabled;
                isEnabled = value;
                if (this is MonoBehaviour b) Engine.Refresh(b, was);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Call(this, methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Call(this, methodName, time, repeatRate));
        public void CancelInvoke() => Engine.invokes.RemoveAll(c => ReferenceEquals(c.owner, this));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(c => ReferenceEquals(c.owner, this) && c.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(c => ReferenceEquals(c.owner, this) && c.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.Step(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Vector3 position
        {
            // Only the parents' positions are added here: parent rotation and scale neither move
            // nor turn children, and rotation is stored per object with no link to the parent,
            // unlike Unity's Transform.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }

    public class Collider : Component { }
    public class Animator : Behaviour { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is played here, and isPlaying stays true until Stop. In Unity it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider, otherCollider;
    }

    public static class Physics
    {
        // collision layers belong to the physics engine, which this stand-in leaves to the host
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", x, y, z, w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color red => new Color(1, 0, 0);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int frame;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// The host sets this to a fixed 0.02 s times timeScale on every frame. In Unity it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.now;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held in memory only and cleared by Engine.Reset. Unity saves them on the
        /// device.
        /// </summary>
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
        // for the host: every key and value
        public static IEnumerable<KeyValuePair<string, object>> All => values;
    }

    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum AndroidActivityIndicatorStyle { InversedSmall }

    public static class Application
    {
        /// <summary>
        /// Settable here so the host can choose a language; in Unity it is read-only and reports
        /// the device language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = MachineLanguage;
        /// <summary>
        /// Settable here for the host's online command; in Unity it is read-only.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static SystemLanguage MachineLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
        /// <summary>
        /// Only logs the URL here, where Unity opens it in the browser or a matching app.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    // the device's activity spinner: nothing to show here
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    // The host's side of the engine: scenes registered by index, frames of 0.02 s, and a clean start for tests.
    public static class Engine
    {
        internal sealed class Call
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float rate;
            internal double due;
            internal Call(MonoBehaviour owner, string method, float time, float rate)
            {
                this.owner = owner; this.method = method; this.rate = rate; due = now + time;
            }
        }

        public const float FrameTime = 0.02f;
        internal static double now, fixedTime;
        internal static int frameCount;
        internal static int? sceneToLoad;
        internal static readonly List<GameObject> objects = new List<GameObject>(), toDestroy = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);
        public static void AddScene(int index, Action build) => scenes[index] = build;

        // Calls a script's method by name, as the engine calls its messages; an exception is logged, not thrown.
        public static void Send(MonoBehaviour target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method, args.Length), out MethodInfo m))
                methods[(type, method, args.Length)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            try { m?.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Refresh(MonoBehaviour b, bool was)
        {
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool isOn = b.isActiveAndEnabled;
            if (isOn && !was) Send(b, "OnEnable");
            else if (was && !isOn) Send(b, "OnDisable");
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            coroutines.Remove(c);
            if (!more) return;
            // Only WaitForSeconds delays here; any other yielded value, including another
            // Coroutine, resumes on the next frame. Unity waits for a yielded coroutine to finish.
            c.wakeAt = now + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            c.frame = frameCount;
            coroutines.Add(c);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            for (; fixedTime + FrameTime <= now + 1e-6; fixedTime += FrameTime) Message("FixedUpdate");
            Message("Update");
            foreach (Call c in invokes.ToList())
            {
                if (c.owner.Dead) invokes.Remove(c);
                if (!invokes.Contains(c) || now + 1e-6 < c.due) continue;
                if (c.rate < 0) invokes.Remove(c); else c.due += c.rate;
                Send(c.owner, c.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.Dead || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.frame < frameCount && now + 1e-6 >= c.wakeAt) Step(c);
            }
            Message("LateUpdate");
            foreach (GameObject g in toDestroy.ToList()) Remove(g);
            toDestroy.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                foreach (GameObject g in Objects.Where(o => o.transform.parent is null).ToList()) Remove(g);
                Debug.Log("Scene " + index + " loaded");
                if (scenes.TryGetValue(index, out Action build)) build(); else Debug.LogError("no scene " + index);
            }
        }

        static void Message(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Send(b, method);
        }

        static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            List<GameObject> tree = g.Tree(false).ToList();
            foreach (MonoBehaviour b in tree.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList())
                Send(b, "OnDisable");
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject o in tree)
            {
                o.destroyed = true;
                objects.Remove(o);
                behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, o));
            }
        }

        // a fresh engine for the next test: no objects, no prefs, time from zero
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); toDestroy.Clear();
            sceneToLoad = null;
            now = fixedTime = 0;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            PlayerPrefs.DeleteAll();
            Application.systemLanguage = Application.MachineLanguage;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            EventSystems.EventSystem.current.currentSelectedGameObject = null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the scene is changed at the end of the frame
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
