// Stand-in for Unity's camera projection and physics (Camera, Collider, SphereCollider, BoxCollider, Rigidbody, Physics, RaycastHit, Collision, Collider2D, BoxCollider2D): overlaps and rays only, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's nearClipPlane is a settable property that defaults to 0.3; here rays always
        /// start this fixed distance in front of the camera.
        /// </summary>
        const float NearClipPlane = 0.3f;
        /// <summary>
        /// Fixed at 60 with no setter, unlike Unity, where fieldOfView defaults to 60 but can be
        /// set; a changed value would move the rays and screen points computed below.
        /// </summary>
        public float fieldOfView { get; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get { foreach (var c in FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c; return null; }
        }

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Perspective: screen pixels (origin bottom left) to the camera's local direction with z = 1.
        Vector3 LocalDirection(Vector3 screen) => new Vector3((2f * screen.x / Screen.width - 1f) * TanHalf * aspect, (2f * screen.y / Screen.height - 1f) * TanHalf, 1f);

        public Ray ScreenPointToRay(Vector3 position)
        {
            var d = transform.rotation * LocalDirection(position);
            return new Ray(transform.position + d * NearClipPlane, d);
        }

        // x, y in screen pixels; z = world units in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * aspect) + 1f) * 0.5f * Screen.width, (l.y / (l.z * TanHalf) + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public abstract class Collider : Component
    {
        protected Collider() { PhysicsWorld.Hook(); }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal abstract Shape WorldShape { get; }
        internal static float MaxAbs(Vector3 v) => Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
    }

    // Colliders centred on their object.
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override Shape WorldShape => new Shape { c = transform.position, r = radius * MaxAbs(transform.lossyScale), sphere = true };
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Shape WorldShape
        {
            get
            {
                var q = transform.rotation; var s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Shape { c = transform.position, ax = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward }, h = new[] { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) } };
            }
        }
    }

    public class Rigidbody : Component
    {
        public Rigidbody() { PhysicsWorld.Hook(); }
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public abstract class Collider2D : Behaviour
    {
        protected Collider2D() { PhysicsWorld.Hook(); }
        public bool isTrigger { get; set; }
        internal abstract Vector2[] Corners();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2[] Corners()
        {
            var r = new Vector2[4]; int i = 0;
            foreach (var (sx, sy) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
                r[i++] = (Vector2)transform.TransformPoint(new Vector3(sx * size.x / 2, sy * size.y / 2, 0));
            return r;
        }
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;

        // Nearest hit along the ray among the colliders of active objects (not "Ignore Raycast"), as Unity's default layers do;
        // a collider holding the ray's origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default; float best = float.PositiveInfinity;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (c.gameObject.layer == IgnoreRaycastLayer) continue;
                if (c.WorldShape.Raycast(ray.origin, ray.direction, out float t) && t < best)
                { best = t; hitInfo = new RaycastHit { collider = c }; }
            }
            return hitInfo.collider != null;
        }
    }

    // A collider in world space: a sphere (c, r) or an oriented box (c, unit axes ax, half sizes h).
    internal struct Shape
    {
        public Vector3 c; public float r; public bool sphere; public Vector3[] ax; public float[] h;

        public bool Raycast(Vector3 o, Vector3 d, out float t)
        {
            t = 0; var m = o - c;
            if (sphere)
            {
                float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r, disc = b * b - cc;
                if (cc <= 0 || b > 0 || disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc); return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float oi = Vector3.Dot(m, ax[i]), di = Vector3.Dot(d, ax[i]);
                if (Math.Abs(oi) > h[i]) inside = false;
                if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > h[i]) return false; continue; }
                float t1 = (-h[i] - oi) / di, t2 = (h[i] - oi) / di;
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            t = tmin; return !inside && tmin <= tmax && tmin >= 0;
        }

        float Extent(Vector3 axis) => sphere ? r : h[0] * Math.Abs(Vector3.Dot(ax[0], axis)) + h[1] * Math.Abs(Vector3.Dot(ax[1], axis)) + h[2] * Math.Abs(Vector3.Dot(ax[2], axis));

        public static bool Overlap(Shape a, Shape b)
        {
            if (a.sphere && b.sphere) return (a.c - b.c).sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
            if (a.sphere || b.sphere)
            {
                var (s, box) = a.sphere ? (a, b) : (b, a); var p = box.c;
                for (int i = 0; i < 3; i++) p += box.ax[i] * Mathf.Clamp(Vector3.Dot(s.c - box.c, box.ax[i]), -box.h[i], box.h[i]);
                return (s.c - p).sqrMagnitude <= s.r * s.r;
            }
            var axes = new List<Vector3>(a.ax); axes.AddRange(b.ax);
            foreach (var u in a.ax) foreach (var v in b.ax) { var x = Vector3.Cross(u, v); if (x.sqrMagnitude > 1e-8f) axes.Add(x.normalized); }
            foreach (var axis in axes) if (Math.Abs(Vector3.Dot(b.c - a.c, axis)) > a.Extent(axis) + b.Extent(axis)) return false;
            return true;
        }
    }

    // Each fixed step: moves non-kinematic rigidbodies, then sends OnCollisionEnter for new overlaps (a moving rigidbody
    // involved) and the 2D trigger enter/exit messages.
    internal static class PhysicsWorld
    {
        /// <summary>
        /// Fixed here; Unity's Physics.gravity has this default but can be set.
        /// </summary>
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider2D, Collider2D)> touching2D = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        internal static void Hook()
        {
            Host.FixedStepped -= Step; Host.FixedStepped += Step;
            Host.Resetting -= Reset; Host.Resetting += Reset;
        }

        static void Reset() { touching.Clear(); touching2D.Clear(); }

        static (int, int) Key(Object a, Object b) { int x = a.GetInstanceID(), y = b.GetInstanceID(); return x < y ? (x, y) : (y, x); }

        static void Send(Component self, string message, object arg)
        {
            if (self == null) return;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            Contacts3D();
            Triggers2D();
        }

        static void Contacts3D()
        {
            var cols = new List<Collider>(); var shapes = new List<Shape>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) { cols.Add(c); shapes.Add(c.WorldShape); }
            var now = new HashSet<(int, int)>(); var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j]; Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // A pair counts only when one side has a non-kinematic rigidbody, trigger
                    // pairs included; Unity also sends trigger messages when one side has only a
                    // kinematic rigidbody, so such a trigger pair stays silent here.
                    if (ReferenceEquals(ra, rb) || (ra is null || ra.isKinematic) && (rb is null || rb.isKinematic)) continue;
                    if (!Shape.Overlap(shapes[i], shapes[j])) continue;
                    var key = Key(a, b); now.Add(key);
                    if (!touching.Contains(key)) enter.Add((a, b));
                }
            touching = now;
            // Only enter messages are sent, unlike Unity, which also sends OnCollisionStay,
            // OnCollisionExit, OnTriggerStay and OnTriggerExit.
            foreach (var (a, b) in enter)
                if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                else { Send(a, "OnCollisionEnter", new Collision(b)); Send(b, "OnCollisionEnter", new Collision(a)); }
        }

        static void Triggers2D()
        {
            var cols = new List<Collider2D>(); var quads = new List<Vector2[]>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>()) if (c.isActiveAndEnabled) { cols.Add(c); quads.Add(c.Corners()); }
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            // No Rigidbody2D is needed here, unlike Unity, where a 2D trigger message needs one on
            // at least one of the two colliders; no OnTriggerStay2D is sent either.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((cols[i].isTrigger || cols[j].isTrigger) && Overlap2D(quads[i], quads[j])) now[Key(cols[i], cols[j])] = (cols[i], cols[j]);
            var old = touching2D; touching2D = now;
            foreach (var kv in old) if (!now.ContainsKey(kv.Key)) { Send(kv.Value.Item1, "OnTriggerExit2D", kv.Value.Item2); Send(kv.Value.Item2, "OnTriggerExit2D", kv.Value.Item1); }
            foreach (var kv in now) if (!old.ContainsKey(kv.Key)) { Send(kv.Value.Item1, "OnTriggerEnter2D", kv.Value.Item2); Send(kv.Value.Item2, "OnTriggerEnter2D", kv.Value.Item1); }
        }

        // Separating-axis test of two convex quads.
        static bool Overlap2D(Vector2[] a, Vector2[] b)
        {
            foreach (var poly in new[] { a, b })
                for (int i = 0; i < poly.Length; i++)
                {
                    var e = poly[(i + 1) % poly.Length] - poly[i]; var n = new Vector2(-e.y, e.x);
                    if (n.sqrMagnitude < 1e-12f) continue;
                    float amin = float.MaxValue, amax = float.MinValue, bmin = float.MaxValue, bmax = float.MinValue;
                    foreach (var p in a) { float d = Vector2.Dot(p, n); amin = Math.Min(amin, d); amax = Math.Max(amax, d); }
                    foreach (var p in b) { float d = Vector2.Dot(p, n); bmin = Math.Min(bmin, d); bmax = Math.Max(bmax, d); }
                    if (amax < bmin || bmax < amin) return false;
                }
            return true;
        }
    }
}
