// Stand-in for Unity's Bounds, Ray, RaycastHit and LayerMask (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        Vector3 mExtents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; mExtents = size * 0.5f; }
        public Vector3 extents { get { return mExtents; } set { mExtents = value; } }
        public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
        public Vector3 min { get { return center - mExtents; } }
        public Vector3 max { get { return center + mExtents; } }
        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
        public void Encapsulate(Vector3 p) { Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p); center = (a + b) * 0.5f; mExtents = (b - a) * 0.5f; }
        public void Encapsulate(Bounds o) { Encapsulate(o.min); Encapsulate(o.max); }

        // slab test; returns the entry distance along the ray
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 a = min, b = max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < a[i] || o > b[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (a[i] - o) / d, t2 = (b[i] - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { distance = 0; return false; }
            }
            if (tmax < 0) { distance = 0; return false; }
            distance = Math.Max(tmin, 0f);
            return true;
        }
        public bool IntersectRay(Ray ray) { float d; return IntersectRay(ray, out d); }
        public override string ToString() { return string.Format("Center: {0}, Extents: {1}", center, mExtents); }
    }

    public struct Ray
    {
        Vector3 mOrigin, mDirection;
        public Ray(Vector3 origin, Vector3 direction) { mOrigin = origin; mDirection = direction.normalized; }
        public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
        public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }
        public Vector3 GetPoint(float d) { return mOrigin + mDirection * d; }
        public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", mOrigin, mDirection); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct LayerMask
    {
        int mMask;
        public int value { get { return mMask; } set { mMask = value; } }
        public static implicit operator int(LayerMask m) { return m.mMask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mMask = i }; }

        static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Tiles", "PlayerTouchZone" };
        public static int NameToLayer(string name) { return name == null ? -1 : Array.IndexOf(sNames, name); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < sNames.Length ? sNames[layer] ?? "" : ""; }
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
