// Stand-in for the Unity engine's physics, kept to axis-aligned boxes (rotation and scale are
// ignored): trigger enter messages in 3D and 2D, and Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal abstract Vector3 Extents { get; }
        internal Vector3 Min => transform.position + center - Extents;
        internal Vector3 Max => transform.position + center + Extents;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is tested as the cube that encloses it, so near its corners it overlaps things
        /// a real Unity SphereCollider, which is round, would not touch.
        /// </summary>
        internal override Vector3 Extents => Vector3.one * radius;
    }

    /// <summary>The scene builder gives it a box.</summary>
    public class MeshCollider : Collider
    {
        /// <summary>
        /// Unity's MeshCollider has no size field and takes its shape from a mesh; here it is only
        /// a box of this size.
        /// </summary>
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size * 0.5f;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract Vector2 Extents { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Extents => new Vector2(size.x * 0.5f, size.y * 0.5f);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Component, Component)> touching3D = new HashSet<(Component, Component)>();
        static HashSet<(Component, Component)> touching2D = new HashSet<(Component, Component)>();

        internal static void Reset() { touching3D.Clear(); touching2D.Clear(); }

        static bool Live(Collider c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        static bool Live(Collider2D c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;

        /// <summary>Sends OnTriggerEnter / OnTriggerEnter2D for each pair, one of them a trigger, that starts to overlap.</summary>
        internal static void Step()
        {
            // Unity sends trigger messages only when one of the pair has a Rigidbody; this stub
            // sends them for any live pair where one side is a trigger.
            var boxes = EngineHost.components.OfType<Collider>().Where(Live).ToList();
            var bounds = boxes.ToDictionary(c => c, c => (min: c.Min, max: c.Max)); // once per step, not per pair
            touching3D = Pairs(boxes, touching3D, c => c.isTrigger, (a, b) =>
            {
                var (p, q) = (bounds[a], bounds[b]);
                return p.min.x < q.max.x && q.min.x < p.max.x && p.min.y < q.max.y && q.min.y < p.max.y && p.min.z < q.max.z && q.min.z < p.max.z;
            }, Live, "OnTriggerEnter");
            var flat = EngineHost.components.OfType<Collider2D>().Where(Live).ToList();
            touching2D = Pairs(flat, touching2D, c => c.isTrigger, (a, b) =>
            {
                Vector3 pa = a.transform.position, pb = b.transform.position;
                float ax = pa.x + a.offset.x, ay = pa.y + a.offset.y, bx = pb.x + b.offset.x, by = pb.y + b.offset.y;
                return Math.Abs(ax - bx) < a.Extents.x + b.Extents.x && Math.Abs(ay - by) < a.Extents.y + b.Extents.y;
            }, Live, "OnTriggerEnter2D");
        }

        static HashSet<(Component, Component)> Pairs<T>(List<T> all, HashSet<(Component, Component)> before, Func<T, bool> trigger,
            Func<T, T, bool> overlap, Func<T, bool> live, string message) where T : Component
        {
            var now = new HashSet<(Component, Component)>();
            var entered = new List<(T, T)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    T a = all[i], b = all[j];
                    if (!(trigger(a) || trigger(b)) || a.gameObject == b.gameObject || !overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!before.Contains((a, b))) entered.Add((a, b));
                }
            foreach (var (a, b) in entered)
            {
                foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (live(a) && live(b)) EngineHost.Send(m, message, b);
                foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (live(a) && live(b)) EngineHost.Send(m, message, a);
            }
            return now;
        }

        /// <summary>The nearest collider the ray enters within the distance; colliders holding the origin are ignored.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in EngineHost.components.OfType<Collider>().Where(Live))
            {
                Vector3 min = c.Min, max = c.Max;
                float enter = 0f, exit = maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Get(origin, axis), d = Get(direction, axis), lo = Get(min, axis), hi = Get(max, axis);
                    inside &= o >= lo && o <= hi;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) { exit = -1f; break; }
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || enter > exit || enter >= best) continue;
                best = enter;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }
}
