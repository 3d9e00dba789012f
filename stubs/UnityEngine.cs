// Stand-in for the Unity engine's scripting API (UnityEngine), which is not rebuilt here: only the
// members that the game's scripts and the host call, with a small frame loop (Engine) in place of
// the engine's player loop.
using System.Collections;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroys at once and takes only a GameObject, so a component fails the cast. Unity's
        /// Destroy waits for the end of the frame and can remove a single component.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Destroy();
        /// <summary>
        /// Takes only a GameObject, whereas Unity also accepts a component and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new();
        readonly List<Component> components = new();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Awake waits for the next Engine.Frame here, whereas Unity calls it inside AddComponent
        /// when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        /// <summary>
        /// Matches the whole name only, whereas Unity's Find also follows a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal void Destroy()
        {
            foreach (var child in transform.children.ToList())
                child.gameObject.Destroy();
            transform.SetParent(null);
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            All.Remove(this);
            foreach (var behaviour in GetComponents<Behaviour>().Where(b => b.awake))
                Engine.Call(behaviour, "OnDestroy");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            (includeInactive || gameObject.activeInHierarchy ? gameObject.GetComponents<T>() : [])
            .Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();

        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awake, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.Coroutines.Add((this, routine));
        }
    }

    public class WaitUntil(Func<bool> predicate)
    {
        internal bool Waiting => !predicate();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenuAttribute(string itemName) : Attribute;

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Log("Error: " + string.Format(format, args));
    }

    public static class Application
    {
        // The setting GAME_DATA_PATH names the data folder; "data" in the working folder without it.
        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "data").FullName;

        /// <summary>
        /// Only logs the address, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Fields = new() { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes public properties and needs no [Serializable], whereas
        /// Unity's JsonUtility keeps to serializable fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Fields);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Fields);
    }

    // The player loop: the host runs one Frame after another.
    public static class Engine
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> Coroutines = new();

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var b in Running().Where(b => !b.awake))
            {
                b.awake = true;
                Call(b, "Awake");
            }
            foreach (var b in Running().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Running())
                Call(b, "Update");
            foreach (var c in Coroutines.ToList())
                if (!c.owner.gameObject.activeInHierarchy || !(c.routine.Current is WaitUntil { Waiting: true } || c.routine.MoveNext()))
                    Coroutines.Remove(c);
        }

        static IEnumerable<Behaviour> Running() =>
            GameObject.All.ToList().SelectMany(g => g.GetComponents<Behaviour>()).Where(b => b.enabled && b.gameObject.activeInHierarchy);

        internal static void Call(Behaviour b, string message) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour;
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers a builder for each scene's build index.
        public static readonly Dictionary<int, Action> Scenes = new();

        /// <summary>
        /// Replaces the scene at once, whereas Unity's LoadScene finishes on the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var root in GameObject.All.Where(g => g.transform.parent is null && !g.kept).ToList())
                root.Destroy();
            Scenes[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.Video
{
    // A renderer is not rebuilt: the player "plays" a clip of ClipSeconds of game time.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public float ClipSeconds;
        public bool isPrepared { get; private set; }
        float playedSeconds = -1;

        /// <summary>
        /// Decides at once, whereas Unity's Prepare works in the background and reports through
        /// prepareCompleted.
        /// </summary>
        public void Prepare()
        {
            if (ClipSeconds > 0)
                isPrepared = true;
            else
                errorReceived?.Invoke(this, "no clip to prepare");
        }

        public void Play() => playedSeconds = 0;

        void Update()
        {
            if (playedSeconds < 0 || (playedSeconds += Time.deltaTime) < ClipSeconds)
                return;
            playedSeconds = -1;
            loopPointReached?.Invoke(this);
        }
    }
}
