// Stand-in for the Unity engine (not Unity's code): the frame, messages by name, Instantiate, triggers,
// scenes, time, input and the other static services the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the running scene's objects and one frame per call.</summary>
    public static class Engine
    {
        internal static bool building, inFrame;
        public static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new();
        internal static readonly List<Object> doomed = new();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>One frame of 0.02 s; ui runs where the event system would, after Start and before Update.</summary>
        public static void Frame(Action ui = null)
        {
            inFrame = true;
            float scale = Time.timeScale;
            Time.deltaTime = Time.unscaledDeltaTime * scale;
            foreach (var b in Scripts().Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate and the trigger pass run exactly once per frame whenever timeScale is
            // above zero, whatever the scale; Unity runs FixedUpdate on scaled time, so its count
            // per frame follows the scale.
            if (scale > 0)
            {
                Each("FixedUpdate");
                Triggers();
            }
            ui?.Invoke();
            Each("Update");
            Time.time += Time.deltaTime;
            foreach (var due in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(due);
                if (Live(due.target)) Send(due.target, due.method);
            }
            // Only whole objects are removed: Destroy on a component reaches Kill as null and is
            // dropped, where Unity destroys the component.
            foreach (var obj in doomed.ToList()) Kill(obj as GameObject);
            doomed.Clear();
            inFrame = false;
            if (SceneManager.next >= 0) SceneManager.LoadScene(SceneManager.next);
        }

        private static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        private static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        private static void Each(string message)
        {
            foreach (var b in Scripts().Where(b => b.started && Live(b))) Send(b, message);
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method)) methods[key] = method = key.Item1.GetMethod(message, Members);
            method?.Invoke(target, args);
        }
        internal static void SendAll(GameObject target, string message, params object[] args)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
        }

        private static void Kill(GameObject g)
        {
            if (g is null || g.destroyed) return;
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components) c.destroyed = true;
            invokes.RemoveAll(i => ReferenceEquals(i.target.gameObject, g));
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            g.transform.parent?.children.Remove(g.transform);
        }

        internal static void Load(int index)
        {
            foreach (var g in objects.ToList()) Kill(g);
            invokes.Clear();
            doomed.Clear();
            touching.Clear();
            building = true;
            SceneManager.buildSettings[index]();
            building = false;
            var scripts = Scripts();
            // OnValidate is sent at every load here, while Unity sends it only in the editor.
            foreach (var b in scripts) Send(b, "OnValidate");
            // Awake goes to every script, including those on inactive objects, which Unity wakes
            // only once their object is active.
            foreach (var b in scripts) Send(b, "Awake");
        }

        /// <summary>Clones a hierarchy into the scene; references into the original point into the clone.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            var wasBuilding = building;
            building = true;
            var clone = Copy(original, map);
            building = wasBuilding;
            clone.transform.position = position;
            foreach (var (from, to) in map)
            {
                if (to is Transform || !(to is Component)) continue;
                for (var type = to.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Serialized fields only, as the engine copies: public or [SerializeField], not [NonSerialized].
                    foreach (var field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsDefined(typeof(NonSerializedAttribute)) || !field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                        var value = field.GetValue(from);
                        field.SetValue(to, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
                }
            }
            foreach (var script in map.Values.OfType<MonoBehaviour>().ToList()) Send(script, "Awake");
            return clone;
        }
        private static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in original.transform.children)
            {
                var childClone = Copy(child.gameObject, map);
                childClone.transform.parent = clone.transform;
                childClone.transform.localPosition = child.localPosition;
            }
            return clone;
        }

        internal static IEnumerable<BoxCollider2D> Colliders() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled);

        // OnTriggerEnter2D goes once to both sides when two active colliders start to overlap.
        private static void Triggers()
        {
            // Every overlapping pair of enabled box colliders fires, with no Rigidbody2D or
            // isTrigger needed as in Unity, and no OnTriggerStay2D or OnTriggerExit2D is sent.
            var live = Colliders().ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                SendAll(a.gameObject, "OnTriggerEnter2D", b);
                SendAll(b.gameObject, "OnTriggerEnter2D", a);
            }
            touching = now;
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time, unscaledDeltaTime = 0.02f;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Set by the host: buttons held this frame, and those that went down this frame.</summary>
        public static readonly bool[] held = new bool[3], down = new bool[3];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
    }

    public static class Random
    {
        private static readonly System.Random random = new();
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        public static float Range(float a, float b) => a + (float)random.NextDouble() * (b - a);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Application
    {
        public static bool quitting;
        /// <summary>
        /// This only sets a flag that the host's input loop reads, where Unity closes the player.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static Texture2D texture;
        /// <summary>
        /// The hotspot and mode are ignored; only the texture is kept.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    /// <summary>Kept as key=value lines in a file, so that a save outlives the run.</summary>
    public static class PlayerPrefs
    {
        public static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "lawn-defence", "playerprefs.txt");
        private static Dictionary<string, int> Read() =>
            File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
        public static int GetInt(string key) => Read().GetValueOrDefault(key);
        /// <summary>
        /// Each call rewrites the file at once, where Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The host's scene builders, in build order.</summary>
        public static readonly List<Action> buildSettings = new();
        internal static int next = -1;
        private static int active;
        public static int sceneCountInBuildSettings => buildSettings.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // Inside a frame the load waits for the frame's end.
        public static void LoadScene(int sceneBuildIndex)
        {
            next = Engine.inFrame ? sceneBuildIndex : -1;
            if (Engine.inFrame) return;
            active = sceneBuildIndex;
            Engine.Load(sceneBuildIndex);
        }
    }
}
