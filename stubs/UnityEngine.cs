// A plain stand-in for the Unity engine, not Unity: only the members that the game's scripts,
// the start (example/) and the tests call, and a frame loop (Host) that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool gone;

        // A destroyed object compares equal to null.
        static bool Live(Object o) => !ReferenceEquals(o, null) && !o.gone;
        public static bool operator ==(Object a, Object b) => Live(a) ? ReferenceEquals(a, b) : !Live(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal virtual void Remove() { gone = true; }

        /// <summary>
        /// A destroyed Component here only compares equal to null. It stays in its GameObject's
        /// list and still gets Update, whereas Unity removes the component.
        /// </summary>
        public static void Destroy(Object obj, float t) { Host.dying.Add((obj, Host.now + t)); }

        // Copies the GameObject with its children and components; references inside the copy
        // point at the copy, references outside it stay.
        public static T Instantiate<T>(T original) where T : Object
        {
            var tree = new List<GameObject> { original as GameObject ?? (original as Component).gameObject };
            for (int i = 0; i < tree.Count; i++)
                tree.AddRange(Host.objects.Where(o => o.transform.parent == tree[i].transform));
            var map = new Dictionary<Object, Object>();
            foreach (var g in tree)
            {
                var copy = (GameObject)g.MemberwiseClone();
                map[g] = copy;
                copy.components = g.components.Select(c => (Component)(map[c] = c.MemberwiseClone() as Component)).ToList();
                Host.objects.Add(copy);
            }
            foreach (var copy in map.Values)
                for (var type = copy.GetType(); type != null; type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(copy) is Object v && map.TryGetValue(v, out var n))
                            f.SetValue(copy, n);
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public Transform transform;
        public List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// An unknown tag gives an empty array here, whereas Unity throws for a tag not defined in
        /// its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
        }

        internal override void Remove()
        {
            foreach (var child in Host.objects.Where(o => ReferenceEquals(o.transform.parent, transform)).ToList())
                child.Remove();
            base.Remove();
            Host.objects.Remove(this);
            foreach (var c in components) c.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) { Host.Run(this, routine); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color { }
    public class Sprite : Object { }
    public class SpriteRenderer : Component { public Sprite sprite; }
    public class TextMesh : Component { public string text; }
    public class SerializeField : Attribute { }

    public class Animator : Component
    {
        // The animation events that the scene gives each state.
        public Dictionary<string, Action> events = new();

        /// <summary>
        /// Events run immediately inside Play. In Unity an animation event fires in a later frame,
        /// when the clip reaches it.
        /// </summary>
        public void Play(string state)
        {
            Host.played.Add(gameObject.name + " " + state);
            if (events.TryGetValue(state, out var e)) e();
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Random
    {
        static System.Random rng = new();
        public static int Range(int min, int max) { return rng.Next(min, max); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        /// <summary>
        /// Any button name works here. Unity throws for a button that is not set up in its input
        /// settings.
        /// </summary>
        public static bool GetButtonDown(string button) { return Host.button == button; }
    }

    public static class Application
    {
        public static void Quit() { Host.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // The frame loop: the host sets the scene loader, a button down for one frame, and runs frames.
    public static class Host
    {
        public static Action<int> loader;
        public static string button;
        public static bool quit;
        public static int scene;
        public static int? next;
        public static float now;
        public static List<GameObject> objects = new();
        public static List<string> played = new();
        internal static List<(Object obj, float at)> dying = new();
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();
        static HashSet<MonoBehaviour> started = new();

        /// <summary>
        /// Only Start and Update are called. Unity also calls Awake, OnEnable and the other
        /// messages.
        /// </summary>
        public static void Frame(float step)
        {
            if (next is int index)
            {
                next = null;
                foreach (var o in objects.ToList()) o.Remove();
                scene = index;
                loader(index);
            }
            Time.deltaTime = step * Time.timeScale;
            now += Time.deltaTime;
            for (int i = 0; i < objects.Count; i++)
                foreach (var b in objects[i].components.OfType<MonoBehaviour>())
                    if (objects[i].activeSelf && started.Add(b)) Call(b, "Start");
            foreach (var o in objects.ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>())
                    if (o.activeSelf) Call(b, "Update");
            // A routine whose last yield was not a WaitForSeconds gets at = now, so it resumes
            // later in the same frame, unlike Unity, which resumes it on the next frame.
            foreach (var r in routines.ToList())
                if (r.at <= now && routines.Remove(r) && r.owner != null) Run(r.owner, r.routine);
            foreach (var d in dying.ToList())
                if (d.at <= now && dying.Remove(d)) d.obj.Remove();
            button = null;
        }

        // Runs the routine to its next yield; a WaitForSeconds resumes it after that scaled time.
        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Call(MonoBehaviour b, string method)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        // Takes effect at the next frame.
        public static void LoadScene(int index) { Host.next = index; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.scene }; }
    }
}

namespace UnityEngine.UI { }
