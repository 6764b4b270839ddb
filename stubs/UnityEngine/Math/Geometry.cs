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
        public Vector3 min { get { return center - mExtents; } }
        public Vector3 max { get { return center + mExtents; } }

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
    }

    public struct LayerMask
    {
        int mMask;
        public int value { get { return mMask; } set { mMask = value; } }
        public static implicit operator LayerMask(int i) { return new LayerMask { mMask = i }; }

        /// <summary>
        /// Layer names come from this fixed table here, while Unity reads them from the project's
        /// tag and layer settings and covers all 32 layers.
        /// </summary>
        static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Tiles", "PlayerTouchZone" };
        public static int NameToLayer(string name) { return name == null ? -1 : Array.IndexOf(sNames, name); }
    }
}
