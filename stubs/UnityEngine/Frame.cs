// Stands in for the Unity engine: the player loop (Frame.Step, driven by the host) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// The host's entry: call Step once per frame with the frame's length; Clear for a fresh world.
    public static class Frame
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int count;

        /// Start (once) then Update for enabled scripts of active objects in the order they were
        /// added, then coroutines, then the physics step.
        public static void Step(float deltaTime)
        {
            count++;
            Time.deltaTime = deltaTime * Time.timeScale;
            objects.RemoveAll(o => o.destroyed);
            scripts.RemoveAll(s => s.destroyed);
            MonoBehaviour[] now = scripts.ToArray();
            foreach (MonoBehaviour s in now)
                if (Runs(s) && !s.started) { s.started = true; Send(s, "Start"); }
            foreach (MonoBehaviour s in now)
                if (Runs(s) && s.started) Send(s, "Update");
            foreach (Coroutine c in routines.ToArray()) {
                if (c.done || c.frame == count) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.wait is WWW w && !w.isDone || c.wait is Coroutine k && !k.done) continue;
                c.Step();
            }
            routines.RemoveAll(c => c.done);
            Physics.Step(Time.deltaTime);
        }

        /// Destroys every object and forgets coroutines and contacts.
        public static void Clear()
        {
            foreach (GameObject o in objects.ToArray()) Object.Destroy(o);
            objects.Clear();
            scripts.Clear();
            routines.Clear();
            Physics.Reset();
            Time.timeScale = 1f;
        }

        static bool Runs(MonoBehaviour s) { return !s.destroyed && s.enabled && s.gameObject.activeInHierarchy; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, frame = count };
            c.Step();
            if (!c.done) routines.Add(c);
            return c;
        }

        /// Calls the message by name (private and protected too, through overrides) if the
        /// script's class has it; what it throws goes to Debug.LogException.
        internal static void Send(MonoBehaviour s, string name, object arg = null)
        {
            Type type = s.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo found)) {
                int n = arg == null ? 0 : 1;
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == n) { found = m; break; }
                methods[(type, name)] = found;
            }
            if (found == null) return;
            try {
                found.Invoke(s, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
            } catch (Exception e) {
                Debug.LogException(e, s);
            }
        }
    }
}
