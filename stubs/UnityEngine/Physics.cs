// A stand-in for the Unity engine: colliders, triggers, falling bodies, ray casts and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual Vector3 Half { get { return Vector3.zero; } }
        internal virtual float Radius { get { return -1; } }
    }

    /// <summary>Centre and radius scale with the object's world scale; rotation is ignored.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }
        internal override float Radius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal override Vector3 Half { get { float r = Radius; return new Vector3(r, r, r); } }
    }

    /// <summary>An axis-aligned box: centre and size scale with the object's world scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }
        internal override Vector3 Half
        {
            get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x) * size.x, Math.Abs(s.y) * size.y, Math.Abs(s.z) * size.z) / 2; }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject o in Engine.objects) if (o.Live) list.AddRange(o.comps.OfType<Collider>().Where(c => c.enabled));
            return list;
        }

        /// <summary>The Rigidbody a collider moves with: the nearest one on its object or above it.</summary>
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t; t = t.parent)
            {
                Rigidbody rb = t.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca = a.Center, cb = b.Center;
            if (a.Radius >= 0 && b.Radius >= 0) return (ca - cb).sqrMagnitude <= (a.Radius + b.Radius) * (a.Radius + b.Radius);
            if (a.Radius >= 0 || b.Radius >= 0)
            {
                Collider s = a.Radius >= 0 ? a : b, box = s == a ? b : a;
                Vector3 c = s.Center, bc = box.Center, h = box.Half;
                Vector3 p = new Vector3(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y), Mathf.Clamp(c.z, bc.z - h.z, bc.z + h.z));
                return (p - c).sqrMagnitude <= s.Radius * s.Radius;
            }
            Vector3 ha = a.Half, hb = b.Half;
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
        }

        static void Tell(Collider to, string message, object arg)
        {
            if (!to || !to.go.Live) return;
            foreach (MonoBehaviour mb in to.go.comps.OfType<MonoBehaviour>().ToList()) Engine.Invoke(mb, message, arg);
        }

        /// <summary>One step: bodies fall until they meet a solid collider that they did not already
        /// overlap; overlapping pairs with a trigger get OnTriggerEnter, then OnTriggerStay; a body's
        /// new contact gets OnCollisionEnter.</summary>
        internal static void Simulate()
        {
            List<Collider> all = Colliders();
            Dictionary<Collider, Rigidbody> body = all.ToDictionary(c => c, Body);
            var now = new HashSet<(Collider, Collider)>();
            foreach (GameObject o in Engine.objects.ToList())
            {
                Rigidbody rb = o.Live ? o.tr.GetComponent<Rigidbody>() : null;
                if (rb == null || rb.isKinematic) continue;
                List<Collider> own = all.Where(c => body[c] == rb && !c.isTrigger).ToList();
                Func<List<(Collider, Collider)>> overlaps = () => own.SelectMany(mine =>
                    all.Where(other => !other.isTrigger && body[other] != rb && Overlap(mine, other)).Select(other => (mine, other))).ToList();
                List<(Collider, Collider)> before = overlaps();
                rb.velocity += gravity * Time.deltaTime;
                Vector3 from = o.tr.position;
                o.tr.position = from + rb.velocity * Time.deltaTime;
                List<(Collider, Collider)> hits = overlaps().Except(before).ToList();
                if (hits.Count == 0) continue;
                o.tr.position = from;
                rb.velocity = Vector3.zero;
                foreach (var h in hits)
                {
                    now.Add(h);
                    if (touching.Contains(h)) continue;
                    Tell(h.Item1, "OnCollisionEnter", new Collision { collider = h.Item2 });
                    Tell(h.Item2, "OnCollisionEnter", new Collision { collider = h.Item1 });
                }
            }
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.go == b.go || !a || !b || !a.enabled || !b.enabled || !Overlap(a, b)) continue;
                    string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    now.Add((a, b));
                    Tell(a, message, b);
                    Tell(b, message, a);
                }
            touching = now;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            float best = distance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                float t = c.Radius >= 0 ? HitSphere(ray, c.Center, c.Radius) : HitBox(ray, c.Center, c.Half);
                if (t < 0 || t > best) continue;
                best = t;
                hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
            }
            return hit.collider;
        }

        static float HitSphere(Ray r, Vector3 c, float radius)
        {
            Vector3 oc = r.origin - c;
            float b = Vector3.Dot(oc, r.direction), k = oc.sqrMagnitude - radius * radius, d = b * b - k;
            if (d < 0) return -1;
            float t = -b - (float)Math.Sqrt(d);
            // When the ray starts inside the sphere (k <= 0), this stub reports a hit at distance
            // 0, unlike Unity, whose ray casts do not detect a collider that contains the ray's
            // origin.
            return t >= 0 ? t : (k <= 0 ? 0 : -1);
        }

        static float HitBox(Ray r, Vector3 c, Vector3 h)
        {
            float near = float.MinValue, far = float.MaxValue;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return -1;
            // Likewise an origin inside the box clamps near to 0 and counts as a hit, where Unity
            // would not report this collider.
            return Math.Max(near, 0);
        }
    }

    /// <summary>A perspective camera looking along its forward axis at an 800x450 screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                GameObject o = Engine.objects.FirstOrDefault(g => g.Live && g.tag == "MainCamera" && g.tr.GetComponent<Camera>() != null);
                return o == null ? null : o.tr.GetComponent<Camera>();
            }
        }

        float Tan { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = 2 * p.x / Screen.width - 1, ny = 2 * p.y / Screen.height - 1;
            Vector3 local = new Vector3(nx * Tan * Aspect, ny * Tan, 1);
            // The ray starts at the camera's position in this stub, while Unity starts it on the
            // camera's near clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = transform.rotation.Inverse() * (p - transform.position);
            if (Math.Abs(l.z) < 1e-6f) return new Vector3(0.5f, 0.5f, 0);
            return new Vector3((l.x / (l.z * Tan * Aspect) + 1) / 2, (l.y / (l.z * Tan) + 1) / 2, l.z);
        }
    }
}
