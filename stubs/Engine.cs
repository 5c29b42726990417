// Stands in for the Unity engine, which can't be had here: objects, the scene, the frame loop and
// the 2D physics pass that the scripts in src/ rest on, and Host, the few calls a host program
// drives it with. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == and bool follow Unity: a destroyed object counts as null
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null || b is null ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>The object leaves the scene, with its children, at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is removed; passing a component does nothing here, whereas Unity
            // would remove that component.
            if (obj is GameObject g) Host.dying.Add(g);
        }

        /// <summary>Copies the object, its children and components; fields that point into the
        /// original point into the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(Host.Any | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out var n)) f.SetValue(c, n);
            return copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, layer = o.layer, active = o.active };
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.parent = parent;
            g.transform.position = o.transform.position;
            g.transform.localScale = o.transform.localScale;
            foreach (var c in o.components.Skip(1))
            {
                var k = (Component)c.MemberwiseClone();
                map[c] = k;
                g.components.Add(k);
            }
            foreach (var child in o.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object joins the current scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes; Unity would also call OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, which calls them during AddComponent;
            // a script first runs Start in the next Step.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Host.Any).Invoke(this, null));
    }

    /// <summary>Children follow their parent; Translate moves by world units.</summary>
    public class Transform : Component
    {
        Transform up;
        Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // A parent adds only its position here; Unity would also apply the parent's rotation
            // and scale to the local offset.
            get => up is null ? local : up.position + local;
            set => local = up is null ? value : value - up.position;
        }

        public Transform parent
        {
            get => up;
            set
            {
                var world = position;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public void Translate(Vector3 translation) => position += translation;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The host's side: scenes in build order, Resources, input, a frame and what the screen
    /// shows.</summary>
    public static class Host
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly List<Action> Scenes = new List<Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static int Scene = -1;
        public static bool Quit;
        /// <summary>Seconds a frame takes; a fixed step of 0.02 s runs in each frame that reaches
        /// its time, so none in some short frames.</summary>
        public static double FrameTime = 0.02;
        internal static double time;
        internal static int fixedSteps, load = -1;
        internal static readonly List<GameObject> dying = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

        public static void Press(KeyCode key) => keys.Add(key);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static Color Shown(Texture2D texture, int x, int y) => texture.shown[x, y];

        /// <summary>The prefab leaves the scene: only its copies run.</summary>
        public static void AddResource(string name, GameObject prefab)
        {
            foreach (var t in Tree(prefab)) Objects.Remove(t);
            resources[name] = prefab;
        }

        /// <param name="duringUpdate">what the host does in the frame after the scripts' Update, as
        /// a UI button does</param>
        public static void Step(Action duringUpdate = null)
        {
            time += FrameTime;
            foreach (var s in Live<MonoBehaviour>().Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            for (; (fixedSteps + 1) * 0.02 <= time + 1e-6; fixedSteps++)
            {
                Each("FixedUpdate");
                Physics();
            }
            Each("Update");
            duringUpdate?.Invoke();
            routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
            foreach (var r in routines.ToArray())
                if (r.wake <= Time.time + 0.001f && routines.Remove(r)) Run(r.owner, r.routine);
            keys.Clear();
            foreach (var g in dying.SelectMany(Tree).ToList()) Kill(g);
            dying.Clear();
            if (load < 0) return;
            Objects.ToList().ForEach(Kill);
            Scene = load;
            load = -1;
            Scenes[Scene]();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            // A routine that yields null, or anything other than WaitForSeconds, is due at once,
            // so one started during Start or Update resumes later in that same Step; Unity resumes
            // it in the next frame.
            if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static List<T> Live<T>() => Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>()
            .Where(c => c is not Behaviour b || b.enabled).ToList();

        static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(t => Tree(t.gameObject)).Prepend(g);

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            Objects.Remove(g);
        }

        static void Call(MonoBehaviour s, string message, params object[] args)
        {
            if (s && s.enabled && s.gameObject.activeInHierarchy) s.GetType().GetMethod(message, Any)?.Invoke(s, args);
        }

        static void Each(string message) => Live<MonoBehaviour>().ForEach(s => Call(s, message));

        static void Send(GameObject g, string message, object arg) => Array.ForEach(g.GetComponents<MonoBehaviour>(), s => Call(s, message, arg));

        static void Both(BoxCollider2D a, BoxCollider2D b, string message)
        {
            Send(a.gameObject, message, b);
            Send(b.gameObject, message, a);
        }

        /// <summary>Boxes that overlap get trigger messages when either is a trigger, else one
        /// collision message when they first touch. Nothing is pushed apart.</summary>
        static void Physics()
        {
            var cs = Live<BoxCollider2D>();
            var boxes = cs.ConvertAll(c => c.Box());
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    var (a, b) = (cs[i], cs[j]);
                    if (a.gameObject == b.gameObject || BoxCollider2D.Gap(boxes[i], boxes[j]) > 0) continue;
                    now.Add((a, b));
                    bool first = !touching.Contains((a, b));
                    // Pairs are checked with no Rigidbody2D needed, while Unity sends trigger and
                    // collision messages only when at least one of the two has one.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first) Both(a, b, "OnTriggerEnter2D");
                        Both(a, b, "OnTriggerStay2D");
                    }
                    else if (first)
                    {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            foreach (var (a, b) in touching.Except(now))
                if (a.isTrigger || b.isTrigger) Both(a, b, "OnTriggerExit2D");
            touching = now;
        }
    }
}
