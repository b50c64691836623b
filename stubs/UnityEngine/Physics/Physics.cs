// Stand-in for Unity's physics (engine, not rebuilt): exact ray and sphere casts against sphere, box and mesh colliders; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 p, n;
        internal float d;
        internal Collider c;
        internal int tri;
        internal Vector2 uv;
        public Vector3 point { get { return p; } set { p = value; } }
        public Vector3 normal { get { return n; } set { n = value; } }
        public float distance { get { return d; } set { d = value; } }
        public Collider collider { get { return c; } }
        public Rigidbody rigidbody { get { return c != null ? c.attachedRigidbody : null; } }
        // Unity gives the rigidbody's transform when the collider has one.
        public Transform transform { get { Rigidbody r = rigidbody; return r != null ? r.transform : c != null ? c.transform : null; } }
        public int triangleIndex { get { return tri; } }
        public Vector2 textureCoord { get { return uv; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { c = this, tri = -1 };
            return Cast(ray.origin, ray.direction, 0f, ref hitInfo) && hitInfo.d <= maxDistance;
        }
        // Sweeps a sphere of radius r (a ray when r is 0) from o along the unit d; fills distance, point and normal.
        // A sphere that starts overlapping hits at distance 0 (point zero, normal -d); a ray starting inside a solid misses.
        internal virtual bool Cast(Vector3 o, Vector3 d, float r, ref RaycastHit h) { return false; }
        internal static bool Overlap(Vector3 d, float r, ref RaycastHit h)
        {
            if (r <= 0) return false;
            h.d = 0; h.p = Vector3.zero; h.n = -d;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        Vector3 C { get { return transform.TransformPoint(center); } }
        float R { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(C, Vector3.one * (2 * R)); } }
        internal override bool Cast(Vector3 o, Vector3 d, float r, ref RaycastHit h)
        {
            Vector3 c = C; float R0 = R;
            if ((o - c).magnitude <= R0 + r) return Overlap(d, r, ref h);
            if (!Physics.RaySphere(o, d, c, R0 + r, out float t)) return false;
            Vector3 nrm = (o + d * t - c).normalized;
            h.d = t; h.n = nrm; h.p = c + nrm * R0;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return Physics.WorldBounds(transform, new Bounds(center, size)); } }
        internal override bool Cast(Vector3 o, Vector3 d, float r, ref RaycastHit h)
        {
            Quaternion q = transform.rotation, iq = Quaternion.Inverse(q);
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size * 0.5f, transform.lossyScale);
            Vector3 e = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            Vector3 lo = iq * (o - c), ld = iq * d;
            if (!Physics.RaySphere(lo, ld, Vector3.zero, e.magnitude + r, out float t)) return false;
            if ((lo - Clamp(lo, e)).magnitude <= r && (r > 0 || Inside(lo, e))) return Overlap(d, r, ref h);
            // The box grown by r is the union of three slabs, twelve edge capsules (with the corner spheres).
            float best = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                Vector3 g = e; g[k] += r;
                if (Physics.RayBox(lo, ld, -g, g, out t) && t < best) best = t;
                if (r <= 0) break;
            }
            if (r > 0)
                for (int i = 0; i < 8; i++)
                    for (int k = 0; k < 3; k++)
                        if ((i & (1 << k)) == 0 && Physics.RayCapsule(lo, ld, Corner(i, e), Corner(i | (1 << k), e), r, out t) && t < best) best = t;
            if (float.IsPositiveInfinity(best)) return false;
            Vector3 at = lo + ld * best, cp = Clamp(at, e), nrm;
            if (r > 0) nrm = (at - cp).normalized;
            else
            {
                int k = 0; float m = float.PositiveInfinity;
                for (int j = 0; j < 3; j++) if (e[j] - Mathf.Abs(at[j]) < m) { m = e[j] - Mathf.Abs(at[j]); k = j; }
                nrm = Vector3.zero; nrm[k] = at[k] >= 0 ? 1 : -1;
            }
            h.d = best; h.p = c + q * cp; h.n = q * nrm;
            return true;
        }
        static Vector3 Corner(int i, Vector3 e) { return new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z); }
        static Vector3 Clamp(Vector3 p, Vector3 e) { return new Vector3(Mathf.Clamp(p.x, -e.x, e.x), Mathf.Clamp(p.y, -e.y, e.y), Mathf.Clamp(p.z, -e.z, e.z)); }
        static bool Inside(Vector3 p, Vector3 e) { return Mathf.Abs(p.x) < e.x && Mathf.Abs(p.y) < e.y && Mathf.Abs(p.z) < e.z; }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Unity casts against the mesh's convex hull when convex is set; this stub only stores the
        /// flag, and Cast always tests the mesh's own triangles.
        /// </summary>
        public bool convex { get; set; }
        Mesh M { get { if (sharedMesh != null) return sharedMesh; MeshFilter f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }
        public override Bounds bounds { get { Mesh m = M; return m != null ? Physics.WorldBounds(transform, m.bounds) : base.bounds; } }

        // Rays hit front faces only (Unity's default); sweeps hit either side.
        internal override bool Cast(Vector3 o, Vector3 d, float r, ref RaycastHit h)
        {
            Mesh m = M;
            if (m == null) return false;
            Bounds wb = Physics.WorldBounds(transform, m.bounds);
            if (!Physics.RaySphere(o, d, wb.center, wb.extents.magnitude + r, out float t0)) return false;
            var v = new Vector3[m.V.Length];
            Matrix4x4 world = transform.localToWorldMatrix;
            for (int i = 0; i < v.Length; i++) v[i] = world.MultiplyPoint3x4(m.V[i]);
            int[] tr = m.T;
            float best = float.PositiveInfinity;
            for (int i = 0; i + 2 < tr.Length; i += 3)
            {
                Vector3 a = v[tr[i]], b = v[tr[i + 1]], c = v[tr[i + 2]], n = Vector3.Cross(b - a, c - a);
                if (n.sqrMagnitude < 1e-20f) continue;
                n = n.normalized;
                float t;
                if (r <= 0)
                {
                    float den = Vector3.Dot(d, n);
                    if (den >= 0) continue;
                    t = Vector3.Dot(a - o, n) / den;
                    if (t < 0 || t >= best) continue;
                    Vector3 w = Physics.Barycentric(o + d * t, a, b, c);
                    if (w.x < 0 || w.y < 0 || w.z < 0) continue;
                    best = t; h.n = n; h.p = o + d * t; h.tri = i / 3;
                    if (m.UV.Length == m.V.Length) h.uv = m.UV[tr[i]] * w.x + m.UV[tr[i + 1]] * w.y + m.UV[tr[i + 2]] * w.z;
                    continue;
                }
                if ((o - Physics.ClosestOnTriangle(o, a, b, c)).magnitude <= r) { h.tri = i / 3; return Overlap(d, r, ref h); }
                float sd = Vector3.Dot(o - a, n), side = sd >= 0 ? 1 : -1, dn = Vector3.Dot(d, n) * side;
                if (dn < 0)
                {
                    t = (r - sd * side) / dn;
                    Vector3 w = Physics.Barycentric(o + d * t - n * (side * r), a, b, c);
                    if (t >= 0 && t < best && w.x >= 0 && w.y >= 0 && w.z >= 0) { best = t; h.tri = i / 3; }
                }
                if (Physics.RayCapsule(o, d, a, b, r, out t) && t < best) { best = t; h.tri = i / 3; }
                if (Physics.RayCapsule(o, d, b, c, r, out t) && t < best) { best = t; h.tri = i / 3; }
                if (Physics.RayCapsule(o, d, c, a, r, out t) && t < best) { best = t; h.tri = i / 3; }
            }
            if (float.IsPositiveInfinity(best)) return false;
            h.d = best;
            if (r > 0)
            {
                int k = h.tri * 3;
                Vector3 at = o + d * best, cp = Physics.ClosestOnTriangle(at, v[tr[k]], v[tr[k + 1]], v[tr[k + 2]]);
                h.p = cp; h.n = (at - cp).normalized;
            }
            return true;
        }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

    // Keeps its settings; nothing is simulated, so forces move nothing.
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static bool queriesHitTriggers = true;
        const float Inf = float.PositiveInfinity;

        // All hits, nearest first, one per collider: enabled colliders on active objects whose layer is in the mask.
        static List<RaycastHit> Cast(Vector3 o, Vector3 dir, float r, float max, int mask)
        {
            var list = new List<RaycastHit>();
            if (dir.sqrMagnitude < 1e-20f) return list;
            Vector3 d = dir.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (mask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && !queriesHitTriggers) continue;
                var h = new RaycastHit { c = c, tri = -1 };
                if (c.Cast(o, d, r, ref h) && h.d <= max) list.Add(h);
            }
            list.Sort((a, b) => a.d.CompareTo(b.d));
            return list;
        }
        static bool First(List<RaycastHit> l, out RaycastHit hit) { hit = l.Count > 0 ? l[0] : default(RaycastHit); return l.Count > 0; }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return Cast(origin, direction, 0, maxDistance, layerMask).Count > 0; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return First(Cast(origin, direction, 0, maxDistance, layerMask), out hitInfo); }
        public static bool Raycast(Ray ray, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        /// <summary>
        /// Unity returns RaycastAll and SphereCastAll hits in no set order. Here they come sorted
        /// nearest first, so code that leans on that order may act differently in Unity.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return Cast(origin, direction, 0, maxDistance, layerMask).ToArray(); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return Cast(origin, direction, Mathf.Max(radius, 1e-6f), maxDistance, layerMask).ToArray(); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Inf, int layerMask = DefaultRaycastLayers) { return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask); }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            Matrix4x4 w = t.localToWorldMatrix;
            var b = new Bounds(w.MultiplyPoint3x4(c - e), Vector3.zero);
            for (int i = 1; i < 8; i++) b.Encapsulate(w.MultiplyPoint3x4(c + new Vector3((i & 1) != 0 ? -e.x : e.x, (i & 2) != 0 ? -e.y : e.y, (i & 4) != 0 ? -e.z : e.z)));
            return b;
        }

        // Entry distance of the ray o + d t (t >= 0) into a sphere; 0 when o is inside.
        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float R, out float t)
        {
            t = 0;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - R * R;
            if (cc <= 0) return true;
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return false;
            t = -b - Mathf.Sqrt(disc);
            return true;
        }

        // Slab test against an axis-aligned box.
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float t0 = 0, t1 = float.PositiveInfinity;
            t = 0;
            for (int k = 0; k < 3; k++)
            {
                if (Mathf.Abs(d[k]) < 1e-12f) { if (o[k] < min[k] || o[k] > max[k]) return false; continue; }
                float a = (min[k] - o[k]) / d[k], b = (max[k] - o[k]) / d[k];
                if (a > b) { float s = a; a = b; b = s; }
                t0 = Mathf.Max(t0, a); t1 = Mathf.Min(t1, b);
                if (t0 > t1) return false;
            }
            t = t0;
            return true;
        }

        // Entry distance into the capsule of radius R around segment ab: its cylinder, then its end spheres.
        internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float R, out float t)
        {
            t = float.PositiveInfinity;
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-9f)
            {
                Vector3 ax = ab / len, m = o - a, dp = d - ax * Vector3.Dot(d, ax), mp = m - ax * Vector3.Dot(m, ax);
                float A = Vector3.Dot(dp, dp), B = Vector3.Dot(mp, dp), C = Vector3.Dot(mp, mp) - R * R, disc = B * B - A * C;
                if (A > 1e-12f && disc >= 0)
                {
                    float tc = Mathf.Max(0, (-B - Mathf.Sqrt(disc)) / A), s = Vector3.Dot(m + d * tc, ax);
                    if ((-B + Mathf.Sqrt(disc)) / A >= 0 && s >= 0 && s <= len) t = tc;
                }
            }
            if (RaySphere(o, d, a, R, out float ta) && ta < t) t = ta;
            if (RaySphere(o, d, b, R, out float tb) && tb < t) t = tb;
            return !float.IsPositiveInfinity(t);
        }

        // Barycentric weights of p (taken in the triangle's plane) for a, b, c.
        internal static Vector3 Barycentric(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 v0 = b - a, v1 = c - a, v2 = p - a;
            float d00 = Vector3.Dot(v0, v0), d01 = Vector3.Dot(v0, v1), d11 = Vector3.Dot(v1, v1), d20 = Vector3.Dot(v2, v0), d21 = Vector3.Dot(v2, v1);
            float den = d00 * d11 - d01 * d01;
            if (Mathf.Abs(den) < 1e-20f) return new Vector3(-1, -1, -1);
            float v = (d11 * d20 - d01 * d21) / den, w = (d00 * d21 - d01 * d20) / den;
            return new Vector3(1 - v - w, v, w);
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l = Vector3.Dot(ab, ab);
            return l < 1e-20f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        internal static Vector3 ClosestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 n = Vector3.Cross(b - a, c - a).normalized, q = p - n * Vector3.Dot(p - a, n), w = Barycentric(q, a, b, c);
            if (w.x >= 0 && w.y >= 0 && w.z >= 0) return q;
            Vector3 best = ClosestOnSegment(p, a, b), s = ClosestOnSegment(p, b, c);
            if ((s - p).sqrMagnitude < (best - p).sqrMagnitude) best = s;
            s = ClosestOnSegment(p, c, a);
            return (s - p).sqrMagnitude < (best - p).sqrMagnitude ? s : best;
        }
    }
}
