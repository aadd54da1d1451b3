// Stand-in for the engine (UnityEngine): the host handle `Engine` (scene, frame loop, lifecycle, invokes, destroy, Instantiate) and `Time`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>Not an engine API: what the host uses to drive the stand-in.</summary>
    public static class Engine
    {
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static TextWriter Log = Console.Out;
        public static bool QuitRequested;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        public static IList<GameObject> Roots { get; } = roots.AsReadOnly();

        internal static readonly List<Component> all = new List<Component>();   // scene components, creation order
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static bool deferAwake;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
            public bool done;
        }

        // Objects made by build exist first; then Awake runs for them all in creation order.
        public static void LoadScene(Action build)
        {
            deferAwake = true;
            try { build(); }
            finally { deferAwake = false; }
            int to = all.Count;
            for (int i = 0; i < to; i++) TryAwake(all[i]);
        }

        /// <summary>
        /// Each frame runs only Start, Update, due invokes and pending destroys. Unity also runs
        /// FixedUpdate, LateUpdate, coroutines and physics, none of which happen here.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            bool again = true;
            while (again)
            {
                again = false;
                for (int i = 0; i < all.Count; i++)
                {
                    var c = all[i];
                    if (c.started || !c.awoken || c.destroyed || !Enabled(c)) continue;
                    c.started = again = true;
                    Call(c, "Start");
                }
            }

            int count = all.Count;
            for (int i = 0; i < count; i++)
            {
                var c = all[i];
                if (c is MonoBehaviour && c.started && !c.destroyed && Enabled(c)) Call(c, "Update");
            }

            foreach (var v in invokes.ToArray())
            {
                if (v.done || v.due > Time.time) continue;
                if (v.target.destroyed) { v.done = true; continue; }
                if (v.rate < 0) v.done = true;
                else
                {
                    v.due += v.rate;
                    if (v.due <= Time.time) v.due = Time.time + v.rate;   // at most once a frame
                }
                Call(v.target, v.method);
            }
            invokes.RemoveAll(v => v.done || v.target.destroyed);

            DestroyPending();
            Input.EndFrame();
        }

        static bool Enabled(Component c) => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        internal static void Register(Component c)
        {
            if (c is Transform) return;
            all.Add(c);
            if (c is Camera cam) cameras.Add(cam);
        }

        internal static void TryAwake(Component c)
        {
            if (c.awoken || c.destroyed || deferAwake || c.gameObject.prefab || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        // Parents before children, in document order; each Awake re-checks that its object is active.
        internal static void AwakeTree(GameObject g)
        {
            if (g.prefab || deferAwake) return;
            foreach (var c in g.components.ToArray()) TryAwake(c);
            foreach (var child in g.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return methods[(type, name)] = found;
        }

        // Calls a script method by name; an exception is logged and the engine goes on.
        internal static void Call(object target, string method, object value = null)
        {
            var m = FindMethod(target.GetType(), method);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate) =>
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay, rate = rate });

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (var v in invokes)
                if (ReferenceEquals(v.target, target) && (method == null || v.method == method)) v.done = true;
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null) toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            for (int i = 0; i < toDestroy.Count; i++)   // OnDestroy may destroy more
            {
                var o = toDestroy[i];
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    var t = g.transform;
                    if (t.parent != null) t.parent.children.Remove(t);
                    else roots.Remove(g);
                    var dying = new List<GameObject>();
                    Collect(g, dying);
                    foreach (var d in dying)
                        foreach (var c in d.components.ToArray()) if (c.awoken) Call(c, "OnDestroy");
                    foreach (var d in dying)
                    {
                        foreach (var c in d.components) c.destroyed = true;
                        d.destroyed = true;
                    }
                }
                else if (o is Component c)
                {
                    if (c.awoken) Call(c, "OnDestroy");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else o.destroyed = true;
            }
            toDestroy.Clear();
            all.RemoveAll(c => c.destroyed);
            cameras.RemoveAll(c => c.destroyed);
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (var child in g.transform.children) Collect(child.gameObject, list);
        }

        // Instantiate (prefab false: a new scene root, then Awake) and the views' view="..." copies (prefab true).
        internal static GameObject Copy(GameObject original, Transform parent, bool prefab)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Clone(original, parent, prefab, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (!prefab)
            {
                copy.name = original.name + "(Clone)";
                AwakeTree(copy);
            }
            return copy;
        }

        static GameObject Clone(GameObject o, Transform parent, bool prefab, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name, parent, prefab) { active = o.active };
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localScale = o.transform.localScale;
            g.transform.eulerAngles = o.transform.eulerAngles;
            foreach (var c in o.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var child in o.transform.children) Clone(child.gameObject, g.transform, prefab, map);
            return g;
        }

        // Stand-in components: all their fields; the game's: public or [SerializeField] ones.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && !Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        internal static bool Serialized(FieldInfo f) => f.IsPublic || f.IsDefined(typeof(SerializeField), true);

        // References into the copied hierarchy point at the copy; arrays are copied too.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                if (a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Plain objects and collections such as List fields are passed through unchanged, so
            // the copy shares them with the original. Unity's Instantiate gives the copy its own
            // copies of serialized data.
            return value;
        }
    }
}
