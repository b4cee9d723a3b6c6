// Stand-in for the Unity engine's physics: queries only, no dynamics. Raycast and Linecast go
// against the enabled colliders (box and sphere by their shape, others by their bounds), honouring
// layer masks. Each fixed step, pairs of enabled colliders whose bounds overlap and one of which has
// a Rigidbody get Unity's trigger or collision messages (Enter once, Stay, Exit once), unless their
// layers ignore each other. Rigidbody holds its values; nothing moves by itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_collider;
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
        public Rigidbody rigidbody { get { return m_collider == null ? null : m_collider.attachedRigidbody; } }
    }

    public struct ContactPoint
    {
        internal Collider m_this, m_other;
        internal Vector3 m_point, m_normal;
        public Vector3 point { get { return m_point; } }
        /// <summary>Points from the other collider toward this one.</summary>
        public Vector3 normal { get { return m_normal; } }
        public Collider thisCollider { get { return m_this; } }
        public Collider otherCollider { get { return m_other; } }
    }

    public class Collision
    {
        internal Collider m_collider;
        internal ContactPoint[] m_contacts;
        public Collider collider { get { return m_collider; } }
        public Rigidbody rigidbody { get { return m_collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : m_collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint[] contacts { get { return m_contacts; } }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;

        /// <summary>Nothing is simulated: forces go nowhere.</summary>
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddForce(float x, float y, float z) { }
    }

    public class Collider : Component
    {
        bool m_enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal bool live { get { return this && m_enabled && gameObject.activeInHierarchy; } }

        public Bounds bounds { get { return ComputeBounds(); } }
        internal virtual Bounds ComputeBounds() { return new Bounds(transform.position, Vector3.zero); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return RaycastShape(ray, maxDistance, out hitInfo);
        }

        /// <summary>By the bounds, unless the shape knows better; no hit from inside.</summary>
        internal virtual bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = ComputeBounds();
            float d;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance) return false;
            Vector3 p = ray.GetPoint(d), rel = p - b.center, n = Vector3.zero;
            float best = -1;
            for (int i = 0; i < 3; i++)
            {
                float e = b.extents[i] <= 0 ? 0 : Math.Abs(rel[i]) / b.extents[i];
                if (e > best) { best = e; n = Vector3.zero; n[i] = Mathf.Sign(rel[i]); }
            }
            hit = new RaycastHit { m_collider = this, point = p, normal = n, distance = d };
            return true;
        }

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal override Bounds ComputeBounds() { return WorldBounds(transform, center, size); }

        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
            var box = new Bounds(center, size);
            float t = 0, tmax = float.MaxValue;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < box.min[i] || o[i] > box.max[i]) return false; continue; }
                float t1 = (box.min[i] - o[i]) / d[i], t2 = (box.max[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > t) { t = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (t > tmax) return false;
            }
            if (axis < 0 || t > maxDistance) return false;
            Vector3 n = Vector3.zero;
            n[axis] = -Math.Sign(d[axis]);
            hit = new RaycastHit { m_collider = this, point = ray.GetPoint(t), normal = transform.TransformDirection(n), distance = t };
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
        internal override Bounds ComputeBounds()
        {
            float r = WorldRadius();
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2);
        }
        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float r = WorldRadius(), b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            if (q <= 0) return false;
            float disc = b * b - q;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0 || t > maxDistance) return false;
            Vector3 p = ray.GetPoint(t);
            hit = new RaycastHit { m_collider = this, point = p, normal = (p - c).normalized, distance = t };
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public int direction = 1;

        internal override Bounds ComputeBounds()
        {
            Vector3 size = new Vector3(radius * 2, radius * 2, radius * 2);
            size[direction] = Math.Max(height, radius * 2);
            return WorldBounds(transform, center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        internal override Bounds ComputeBounds()
        {
            if (sharedMesh == null) return base.ComputeBounds();
            Bounds mb = sharedMesh.bounds;
            return WorldBounds(transform, mb.center, mb.size);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<int> s_ignored = new HashSet<int>();
        static readonly Dictionary<long, bool> s_touching = new Dictionary<long, bool>();
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return s_ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) s_ignored.Add(key); else s_ignored.Remove(key);
        }

        internal static IEnumerable<Collider> LiveColliders()
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.live) yield return c;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                RaycastHit h;
                if (((1 << c.gameObject.layer) & layerMask) == 0 || !c.RaycastShape(ray, maxDistance, out h)) continue;
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            }
            return found;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
        }

        /// <summary>The contact messages of one fixed step.</summary>
        internal static void Simulate()
        {
            List<Collider> all = LiveColliders().ToList();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<long>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // isKinematic is never read. Two overlapping kinematic bodies, or a kinematic
                    // body and a collider with no body, get OnCollision messages here when neither
                    // collider is a trigger. Unity sends collision messages only when at least one
                    // of the two bodies is non-kinematic.
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j]) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    long key = Key(a, b);
                    now.Add(key);
                    bool known = s_pairs.ContainsKey(key);
                    s_pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                    Send(a, b, known ? "Stay" : "Enter");
                }
            foreach (long key in s_pairs.Keys.ToList())
            {
                if (now.Contains(key)) continue;
                var pair = s_pairs[key];
                s_pairs.Remove(key);
                if (pair.Key.live && pair.Value.live) Send(pair.Key, pair.Value, "Exit");
            }
        }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        static void Send(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                foreach (GameObject go in Receivers(a, true)) Engine.SendEvent(go, "OnTrigger" + phase, b);
                foreach (GameObject go in Receivers(b, true)) Engine.SendEvent(go, "OnTrigger" + phase, a);
                return;
            }
            foreach (GameObject go in Receivers(a, false)) Engine.SendEvent(go, "OnCollision" + phase, Contact(a, b));
            foreach (GameObject go in Receivers(b, false)) Engine.SendEvent(go, "OnCollision" + phase, Contact(b, a));
        }

        /// <summary>Triggers tell the collider's object and its body's; collisions tell the body's (else the collider's).</summary>
        static IEnumerable<GameObject> Receivers(Collider c, bool trigger)
        {
            Rigidbody rb = c.attachedRigidbody;
            if (trigger || rb == null) yield return c.gameObject;
            if (rb != null && (!trigger || rb.gameObject != c.gameObject)) yield return rb.gameObject;
        }

        static Collision Contact(Collider self, Collider other)
        {
            Bounds a = self.bounds, b = other.bounds;
            Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
            Vector3 n = Vector3.zero;
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++)
                if (hi[i] - lo[i] < least) { least = hi[i] - lo[i]; n = Vector3.zero; n[i] = a.center[i] >= b.center[i] ? 1 : -1; }
            // Each collision carries a single contact. It sits at the middle of the overlap of the
            // two bounding boxes, and its normal runs along the axis where that overlap is
            // thinnest. Unity computes its contacts from the colliders' real shapes. For example,
            // boxes spanning x 0..2 and x 1.5..3 that both span 0..2 on y and z overlap by 0.5 on
            // x and by 2 on the other axes. The contact point is then (1.75, 1, 1), and the first
            // box's normal is (-1, 0, 0).
            var cp = new ContactPoint { m_this = self, m_other = other, m_point = (lo + hi) * 0.5f, m_normal = n };
            return new Collision { m_collider = other, m_contacts = new[] { cp } };
        }
    }
}
