// Stands in for the Unity engine: plain physics. Rigidbodies move by their velocity (and gravity),
// box colliders (rotation ignored) report overlaps as trigger or collision messages, rays hit boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        internal override void Register() { Physics.bodies.Add(this); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal override void Register() { Physics.colliders.Add(this); }

        internal virtual bool Box(out Vector3 min, out Vector3 max) { min = max = default(Vector3); return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// World box: position + center, both scaled by lossyScale.
        internal override bool Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s), e = Vector3.Scale(size, s) / 2;
            e = new Vector3(System.Math.Abs(e.x), System.Math.Abs(e.y), System.Math.Abs(e.z));
            min = c - e;
            max = c + e;
            return true;
        }
    }

    public class Collision
    {
        internal Collision(Collider other) { gameObject = other.gameObject; }

        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<(Collider, Collider, bool)> contacts = new HashSet<(Collider, Collider, bool)>();

        static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        static float At(Vector3 v, int k) { return k == 0 ? v.x : k == 1 ? v.y : v.z; }

        /// The nearest enabled box along the ray within maxDistance, triggers included, leaving
        /// out boxes that hold the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float m = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (m == 0) return false;
            Vector3 d = direction / m;
            float best = float.MaxValue;
            foreach (Collider c in colliders) {
                if (!c.enabled || !Live(c) || !c.Box(out Vector3 min, out Vector3 max)) continue;
                float t0 = 0, t1 = maxDistance;
                bool inside = true;
                for (int k = 0; k < 3 && t0 <= t1; k++) {
                    float o = At(origin, k), dk = At(d, k), lo = At(min, k), hi = At(max, k);
                    inside &= o >= lo && o <= hi;
                    if (System.Math.Abs(dk) < 1e-9f) {
                        if (o < lo || o > hi) t0 = float.MaxValue;
                        continue;
                    }
                    float a = (lo - o) / dk, b = (hi - o) / dk;
                    if (a > b) { float s = a; a = b; b = s; }
                    if (a > t0) t0 = a;
                    if (b < t1) t1 = b;
                }
                if (inside || t0 > t1 || t0 >= best) continue;
                best = t0;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider is not null;
        }

        /// <summary>
        /// Runs once per rendered frame with the scaled frame time, while Unity steps physics on a
        /// fixed timestep. Bodies only move here; touching bodies are never pushed apart as Unity's
        /// solver would do.
        /// </summary>
        internal static void Step(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            foreach (Rigidbody b in bodies.ToArray()) {
                if (b.isKinematic || !Live(b)) continue;
                if (b.useGravity) b.velocity += gravity * dt;
                b.transform.position += b.velocity * dt;
            }
            var boxes = new List<(Collider c, Vector3 min, Vector3 max)>();
            foreach (Collider c in colliders)
                if (c.enabled && Live(c) && c.Box(out Vector3 min, out Vector3 max)) boxes.Add((c, min, max));
            var now = new HashSet<(Collider, Collider, bool)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++) {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
                            && a.min.z <= b.max.z && b.min.z <= a.max.z && Meet(a.c.gameObject, b.c.gameObject))
                        now.Add((a.c, b.c, a.c.isTrigger || b.c.isTrigger));
                }
            foreach (var p in contacts) if (!now.Contains(p)) Tell(p, "Exit");
            foreach (var p in now) Tell(p, contacts.Contains(p) ? "Stay" : "Enter");
            contacts = now;
        }

        // One of them has a rigidbody above it (not the same one), neither holds the other.
        static bool Meet(GameObject a, GameObject b)
        {
            for (Transform t = a.transform; t is not null; t = t.up) if (ReferenceEquals(t.gameObject, b)) return false;
            for (Transform t = b.transform; t is not null; t = t.up) if (ReferenceEquals(t.gameObject, a)) return false;
            // A pair meets even when neither body is non-kinematic. Unity sends OnCollision
            // messages only when at least one of the two bodies is non-kinematic.
            return !ReferenceEquals(a.GetComponentInParent<Rigidbody>(), b.GetComponentInParent<Rigidbody>());
        }

        static void Tell((Collider a, Collider b, bool trigger) p, string phase)
        {
            if (p.trigger) {
                Tell(p.a.gameObject, "OnTrigger" + phase, p.b);
                Tell(p.b.gameObject, "OnTrigger" + phase, p.a);
            } else {
                Tell(p.a.gameObject, "OnCollision" + phase, new Collision(p.b));
                Tell(p.b.gameObject, "OnCollision" + phase, new Collision(p.a));
            }
        }

        static void Tell(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            // Disabled scripts are skipped, while Unity also sends collision and trigger messages
            // to disabled MonoBehaviours.
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour m && m.enabled && !m.destroyed) Frame.Send(m, message, arg);
        }

        internal static void Reset()
        {
            bodies.Clear();
            colliders.Clear();
            contacts.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }
    }
}
