// Stand-in for the engine (UnityEngine): the object model — Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name;

        // A destroyed object equals null and converts to false, as in the engine.
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => id;

        /// <summary>
        /// Only a GameObject can be copied here. Any other Object, such as a component, fails the
        /// cast with InvalidCastException. Unity instead also clones a component together with its
        /// GameObject and returns the copy of that component.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Copy((GameObject)original, null, false);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>
        /// The body is empty in this stub, so nothing is kept or changed. In Unity the object
        /// survives the loading of a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool prefab;   // part of a view loaded by Resources: never in the scene
        internal bool active = true;

        public Transform transform { get; }

        public GameObject(string name) : this(name, null, false) { }

        internal GameObject(string name, Transform parent, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform();
            Attach(transform);
            transform.Link(parent);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.AwakeTree(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (!prefab) Engine.Register(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.TryAwake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        internal Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type) return c;
            return null;
        }

        public Collider collider => GetComponent<Collider>();

        public static GameObject Find(string name)
        {
            foreach (var root in Engine.roots)
            {
                var found = Find(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Find(GameObject g, string name)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            foreach (var child in g.transform.children)
            {
                var found = Find(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        // Calls the method on every component that has it, with the value if it takes one parameter.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public Component GetComponent(string type) => owner.GetComponent(type);
        public Collider collider => owner.collider;
        public AudioSource audio => owner.GetComponent<AudioSource>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Setting keeps the local values; the object goes last among the new parent's children.
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position and changes the local values to make
            // up for the new parent; this stub keeps the local values instead.
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                Link(value);
                if (gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
            }
        }

        internal void Link(Transform p)
        {
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.prefab) Engine.roots.Add(gameObject);
        }

        // "a/b/c": a child name per step, inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        // World units: the step is divided by the scale of all ancestors.
        public void Translate(Vector3 v)
        {
            // Rotation plays no part here. In Unity this overload moves along the object's own
            // rotated axes (Space.Self).
            for (var p = parentTransform; p != null; p = p.parentTransform)
            {
                var s = p.localScale;
                v = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
            localPosition += v;
        }
    }
}
