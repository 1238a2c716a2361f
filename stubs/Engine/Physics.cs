// Stand-in for Unity's physics: colliders as world axis-aligned boxes and spheres, raycasts and
// trigger messages; no simulation (Rigidbody only keeps what it is given). The engine cannot be had
// here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal bool Usable { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        internal virtual bool Contains(Vector3 p) { return false; }
        internal virtual bool Overlaps(Collider other) { return false; }
        internal virtual float? Hit(Vector3 origin, Vector3 dir) { return null; }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            if (this is SphereCollider s)
            {
                Vector3 d = p - s.WorldCenter;
                return d.magnitude <= s.WorldRadius ? p : s.WorldCenter + d.normalized * s.WorldRadius;
            }
            var b = (BoxCollider)this;
            Vector3 min = b.Min, max = b.Max;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal Vector3 Half
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        internal Vector3 Min { get { return transform.TransformPoint(center) - Half; } }
        internal Vector3 Max { get { return transform.TransformPoint(center) + Half; } }

        internal override bool Contains(Vector3 p)
        {
            Vector3 min = Min, max = Max;
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        internal override bool Overlaps(Collider other)
        {
            if (other is SphereCollider) return other.Overlaps(this);
            var b = (BoxCollider)other;
            Vector3 a0 = Min, a1 = Max, b0 = b.Min, b1 = b.Max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }

        internal override float? Hit(Vector3 origin, Vector3 dir)
        {
            Vector3 min = Min, max = Max;
            float tMin = 0, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return null;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return null;
            }
            return tMin;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Contains(Vector3 p) { return (p - WorldCenter).magnitude <= WorldRadius; }

        internal override bool Overlaps(Collider other)
        {
            Vector3 c = WorldCenter;
            return (other.ClosestPoint(c) - c).magnitude <= WorldRadius + (other is SphereCollider s ? s.WorldRadius : 0);
        }

        internal override float? Hit(Vector3 origin, Vector3 dir)
        {
            Vector3 oc = origin - WorldCenter;
            float b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - WorldRadius * WorldRadius;
            float disc = b * b - c;
            if (disc < 0) return null;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : (float?)null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public class FixedJoint : Joint { }

    public class ConfigurableJoint : Joint { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest usable collider in the mask, ignoring those that hold the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (var c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin)) continue;
                float? t = c.Hit(origin, dir);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { collider = c, distance = t.Value, point = origin + dir * t.Value };
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> All()
        {
            return World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>After FixedUpdate: OnTriggerEnter / Stay / Exit for trigger pairs on different objects.</summary>
        internal static void Step()
        {
            var all = All();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(pair.Item1, pair.Item2, message);
                Send(pair.Item2, pair.Item1, message);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.Usable && p.Item2.Usable))
            {
                Send(pair.Item1, pair.Item2, "OnTriggerExit");
                Send(pair.Item2, pair.Item1, "OnTriggerExit");
            }
            touching = now;
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (!to.Usable) return;
            foreach (var mb in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) World.Call(mb, message, other, true);
        }

        internal static void Clear() { touching.Clear(); }
    }
}
