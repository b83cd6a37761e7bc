// Stand-in for Unity physics, kept plain: colliders are world-space boxes (AABB from transform position, rotation
// and lossy scale), OverlapSphere tests against them, OnTriggerEnter fires when a pair starts to overlap, and
// non-kinematic rigidbodies are moved by their velocity and gravity once per frame. A body's collider is tested over
// the whole way it moved since the last frame (its box swept along it), so a fast body cannot skip through another.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        public float SqrDistance(Vector3 p)
        {
            float dx = Math.Max(0, Math.Max(min.x - p.x, p.x - max.x));
            float dy = Math.Max(0, Math.Max(min.y - p.y, p.y - max.y));
            float dz = Math.Max(0, Math.Max(min.z - p.z, p.z - max.z));
            return dx * dx + dy * dy + dz * dz;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The collider's box in local space (centre and size before the transform is applied).</summary>
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        /// <summary>World-space axis-aligned bounds of the local box under the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBox;
                Transform t = transform;
                Vector3 c = t.TransformPoint(lb.center);
                Quaternion r = t.rotation;
                Vector3 s = t.lossyScale;
                Vector3 h = new Vector3(Math.Abs(lb.extents.x * s.x), Math.Abs(lb.extents.y * s.y), Math.Abs(lb.extents.z * s.z));
                Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
                Vector3 e = new Vector3(
                    Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                    Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                    Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
                return new Bounds(c, e * 2f);
            }
        }

        /// <summary>The Rigidbody on this object or a parent.</summary>
        public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();

        internal bool IsLive => enabled && !destroyed && go != null && go.InScene && go.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        /// <summary>Upright, 2 units high.</summary>
        internal override Bounds LocalBox
        {
            get
            {
                float d = radius * 2f, l = Math.Max(2f, d);
                return new Bounds(center, new Vector3(d, l, d));
            }
        }
    }

    /// <summary>No mesh is kept: the collider is a unit box under the transform.</summary>
    public class MeshCollider : Collider { }

    public enum ForceMode { Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>An impulse, the only mode the game uses.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += force / mass;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) return;
            velocity += Physics.gravity * dt;
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            transform.position += v * dt;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<Rigidbody, Vector3> lastPositions = new Dictionary<Rigidbody, Vector3>();

        /// <summary>Every enabled collider on an active scene object whose bounds meet the sphere (the caller's own included).</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var hits = new List<Collider>();
            foreach (Collider c in EngineLoop.colliders)
                if (c.IsLive && c.bounds.SqrDistance(position) <= radius * radius)
                    hits.Add(c);
            return hits.ToArray();
        }

        internal static void Reset()
        {
            touching = new HashSet<(Collider, Collider)>();
            lastPositions = new Dictionary<Rigidbody, Vector3>();
        }

        /// <summary>The collider's bounds stretched back to where its body stood at the end of the last frame.</summary>
        static Bounds Swept(Collider c)
        {
            Bounds b = c.bounds;
            Rigidbody rb = c.attachedRigidbody;
            if (rb == null || !lastPositions.TryGetValue(rb, out Vector3 was)) return b;
            Vector3 back = was - rb.position, lo = b.min + back, hi = b.max + back;
            Vector3 min = new Vector3(Math.Min(b.min.x, lo.x), Math.Min(b.min.y, lo.y), Math.Min(b.min.z, lo.z));
            Vector3 max = new Vector3(Math.Max(b.max.x, hi.x), Math.Max(b.max.y, hi.y), Math.Max(b.max.z, hi.z));
            return new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter(other) to both objects of each pair that started to
        /// overlap this frame, where one side has a Rigidbody and one side is a trigger (Unity's rule).</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody rb in EngineLoop.bodies.ToArray())
                if (!rb.destroyed && rb.go.InScene && rb.go.activeInHierarchy) rb.Integrate(dt);

            Collider[] live = EngineLoop.colliders.Where(c => c.IsLive).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            foreach (Collider a in live)
            {
                if (a.attachedRigidbody == null) continue;
                Bounds ba = Swept(a);
                foreach (Collider b in live)
                {
                    if (ReferenceEquals(a, b) || a.go == b.go) continue;
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!ba.Intersects(Swept(b))) continue;
                    var key = a.instanceId < b.instanceId ? (a, b) : (b, a);
                    if (now.Add(key) && !touching.Contains(key)) entered.Add(key);
                }
            }
            touching = now;
            lastPositions = new Dictionary<Rigidbody, Vector3>();
            foreach (Rigidbody rb in EngineLoop.bodies)
                if (!rb.destroyed && rb.go.InScene) lastPositions[rb] = rb.position;
            foreach (var (a, b) in entered)
            {
                if (!a.IsLive || !b.IsLive) continue;
                EngineLoop.SendToObject(a.gameObject, "OnTriggerEnter", b);
                if (b.IsLive) EngineLoop.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
        }
    }
}
