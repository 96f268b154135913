// Stand-in for the game engine's 2D physics, plain and enough for blocks that slide on a grid: every collider counts as its axis-aligned box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        // Set by the host: a bouncy material sends a body back the way it came.
        public bool bounce { get; set; }

        public Vector2 offset { get; set; }

        internal abstract Vector2 HalfSize { get; }

        internal Vector2 Min
        {
            get { return (Vector2)transform.position + offset - HalfSize; }
        }

        internal Vector2 Max
        {
            get { return (Vector2)transform.position + offset + HalfSize; }
        }

        internal bool IsLive
        {
            get { return !_destroyed && enabled && gameObject.activeInHierarchy; }
        }

        internal bool Holds(Vector2 point)
        {
            return point.x >= Min.x && point.x <= Max.x && point.y >= Min.y && point.y <= Max.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            const float margin = 0.001f;
            return Max.x - other.Min.x > margin && other.Max.x - Min.x > margin && Max.y - other.Min.y > margin && other.Max.y - Min.y > margin;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 HalfSize
        {
            get { return size / 2; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 HalfSize
        {
            get { return new Vector2(radius, radius); }
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// A body keeps its velocity with no gravity, mass or drag, unlike Unity, where a new
        /// dynamic body falls under a gravity scale of 1.
        /// </summary>
        public Vector2 velocity { get; set; }

        public bool isKinematic { get; set; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public Transform transform
        {
            get { return collider.transform; }
        }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform;
        public float distance;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            // Ignores the direction and returns only colliders that hold the origin, at distance
            // 0, unlike Unity, which reports every collider along the ray.
            return Colliders().Where(c => c.Holds(origin)).Select(c => new RaycastHit2D { collider = c, transform = c.transform }).ToArray();
        }

        /// <summary>
        /// The nearest collider on a layer in the mask that the segment from origin reaches; one that holds
        /// the origin is at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            var bestDistance = float.MaxValue;
            foreach (var c in Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                var near = 0f;
                var far = distance;
                if (Slab(origin.x, direction.x, c.Min.x, c.Max.x, ref near, ref far) && Slab(origin.y, direction.y, c.Min.y, c.Max.y, ref near, ref far) && near < bestDistance)
                {
                    bestDistance = near;
                    best = new RaycastHit2D { collider = c, transform = c.transform, distance = near };
                }
            }
            return best;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f)
            {
                return origin >= min && origin <= max;
            }
            var t1 = (min - origin) / direction;
            var t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>
        /// Moves every awake body, stops it touching the first solid collider it runs into (sending it back
        /// from a bouncy one), then reports the trigger overlaps that began or ended.
        /// </summary>
        internal static void Simulate(float step)
        {
            var colliders = Colliders();
            foreach (var body in Engine.Roots.SelectMany(o => o.GetComponentsInChildren<Rigidbody2D>()).Where(b => !b.isKinematic))
            {
                var velocity = body.velocity;
                if (velocity == Vector2.zero)
                {
                    continue;
                }
                body.transform.position += (Vector3)(velocity * step);
                var own = colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
                var hits = colliders.Where(c => c.gameObject != body.gameObject && !c.isTrigger && own.Any(o => o.Overlaps(c))).ToList();
                if (hits.Count == 0)
                {
                    continue;
                }
                var back = hits.SelectMany(h => own.Select(o => Depth(o, h, velocity))).Max();
                body.transform.position -= (Vector3)(velocity / velocity.magnitude * back);
                body.velocity = hits.Any(h => h.bounce) ? -velocity : Vector2.zero;
                foreach (var hit in hits)
                {
                    Engine.SendToObject(body.gameObject, "OnCollisionEnter2D", new Collision2D(hit));
                    Engine.SendToObject(hit.gameObject, "OnCollisionEnter2D", new Collision2D(own[0]));
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders.Where(c => c.gameObject.GetComponent<Rigidbody2D>() != null))
            {
                foreach (var b in colliders.Where(c => c != a && (a.isTrigger || c.isTrigger) && a.Overlaps(c)))
                {
                    now.Add((a, b));
                }
            }
            foreach (var pair in now.Where(p => !_touching.Contains(p)))
            {
                Enter(pair, "OnTriggerEnter2D");
            }
            // A pair whose collider was disabled or destroyed gets no exit message here, unlike
            // Unity, which by default sends OnTriggerExit2D when a touching collider is disabled.
            foreach (var pair in _touching.Where(p => !now.Contains(p) && p.Item1.IsLive && p.Item2.IsLive))
            {
                Enter(pair, "OnTriggerExit2D");
            }
            _touching = now;
        }

        private static void Enter((Collider2D, Collider2D) pair, string message)
        {
            Engine.SendToObject(pair.Item1.gameObject, message, pair.Item2);
            Engine.SendToObject(pair.Item2.gameObject, message, pair.Item1);
        }

        private static float Depth(Collider2D mover, Collider2D other, Vector2 velocity)
        {
            if (!mover.Overlaps(other))
            {
                return 0;
            }
            if (Math.Abs(velocity.x) > Math.Abs(velocity.y))
            {
                return velocity.x > 0 ? mover.Max.x - other.Min.x : other.Max.x - mover.Min.x;
            }
            return velocity.y > 0 ? mover.Max.y - other.Min.y : other.Max.y - mover.Min.y;
        }

        internal static void Clear()
        {
            _touching.Clear();
        }

        private static List<Collider2D> Colliders()
        {
            return Engine.Roots.SelectMany(o => o.GetComponentsInChildren<Collider2D>()).Where(c => c.enabled).ToList();
        }
    }
}
