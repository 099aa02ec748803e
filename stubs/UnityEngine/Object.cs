// Stands in for the Unity engine: Object (with Instantiate and Destroy), GameObject, Component,
// Behaviour and MonoBehaviour. Plain data objects that the loop in Frame.cs drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal static bool Dead(Object o) { return o is null || o.destroyed; }

        public static implicit operator bool(Object o) { return !Dead(o); }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// Clones the whole GameObject hierarchy of the original (a GameObject or one of its
        /// components); references to objects inside the copied hierarchy point at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var originals = new List<Component>();
            GameObject copy = CloneTree(root, null, map, originals);
            copy.name = root.name + "(Clone)";
            foreach (Component c in originals) {
                var n = (Component)map[c];
                // Every instance field is copied here, private ones included, while Unity's
                // Instantiate copies only serialized fields and leaves the rest at their defaults.
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(n, Remap(f.GetValue(c), map, 0));
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                n.Cloned();
            }
            foreach (Component c in originals)
                if (map[c] is MonoBehaviour m) Frame.Send(m, "Awake");
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> originals)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.active = src.active;
            Transform t = go.transform, s = src.transform;
            t.lpos = s.lpos; t.lrot = s.lrot; t.lscale = s.lscale;
            if (parent is not null) { t.up = parent; parent.children.Add(t); }
            map[src] = go;
            map[s] = t;
            foreach (Component c in src.comps) {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = n;
                originals.Add(c);
                go.Attach(n, false);
            }
            foreach (Transform child in s.children) CloneTree(child.gameObject, t, map, originals);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> walks = new Dictionary<Type, bool>();

        // Instance fields through base classes, leaving out the engine's own bookkeeping.
        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] found)) {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(MonoBehaviour)
                        && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields[type] = found = list.ToArray();
            }
            return found;
        }

        // Whether a value of this type may hold a reference that needs remapping.
        static bool Walks(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return false;
            if (!type.IsValueType) return true;
            if (!walks.TryGetValue(type, out bool w)) {
                w = false;
                foreach (FieldInfo f in Fields(type)) w |= Walks(f.FieldType);
                walks[type] = w;
            }
            return w;
        }

        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            Type type = v.GetType();
            if (v is Array a) {
                var n = (Array)a.Clone();
                if (a.Rank == 1 && Walks(type.GetElementType()))
                    for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map, depth), i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                var n = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) n.Add(Remap(e, map, depth));
                return n;
            }
            // Structs (v is a fresh box here) are copied with their references remapped; so are
            // the game's own [Serializable] classes, which the engine copies by value.
            bool serial = !type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && depth < 10
                && !type.Assembly.FullName.StartsWith("System") && type.Assembly != typeof(object).Assembly;
            if (type.IsValueType && Walks(type) || serial) {
                object n = type.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in Fields(type)) f.SetValue(n, Remap(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        /// <summary>
        /// Destruction takes effect at once and sends no OnDestroy or OnDisable, whereas Unity
        /// delays it to the end of the frame and sends OnDestroy. Destroying a Transform is
        /// silently ignored here, where Unity logs an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (Dead(obj)) return;
            if (obj is GameObject go) go.Kill();
            else if (obj is Component c && !(c is Transform)) { c.go.comps.Remove(c); c.destroyed = true; }
            else if (!(obj is Transform)) obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;
        readonly Transform self;

        public GameObject(string name)
        {
            this.name = name;
            self = new Transform();
            Attach(self, false);
            Frame.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return self; } }
        public bool activeInHierarchy {
            get { return active && !destroyed && (self.up is null || self.up.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        /// Adds a component; a script gets Awake at once.
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c, true);
            return c;
        }

        internal void Attach(Component c, bool awake)
        {
            c.go = this;
            comps.Add(c);
            c.Register();
            // Awake is sent even on an inactive object, whereas Unity waits until the object
            // becomes active.
            if (awake && c is MonoBehaviour m) Frame.Send(m, "Awake");
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T found) return found;
            return default(T);
        }

        /// <summary>
        /// Inactive objects are searched as well, while Unity's default leaves out components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = self; t is not null; t = t.up) {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal void Kill()
        {
            foreach (Transform child in self.children.ToArray()) child.gameObject.Kill();
            foreach (Component c in comps) c.destroyed = true;
            destroyed = true;
            self.up?.children.Remove(self);
            self.up = null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name {
            get { return go is null ? base.name : go.name; }
            set { if (go is null) base.name = value; else go.name = value; }
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public bool CompareTag(string tag) { return go.tag == tag; }

        internal virtual void Register() { }
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Register() { Frame.scripts.Add(this); }

        /// Runs the routine up to its first yield now; the loop advances it each frame after.
        public Coroutine StartCoroutine(IEnumerator routine) { return Frame.Start(this, routine); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            try {
                if (routine.MoveNext()) wait = routine.Current;
                else done = true;
            } catch (Exception e) {
                done = true;
                Debug.LogException(e, owner);
            }
        }
    }
}
