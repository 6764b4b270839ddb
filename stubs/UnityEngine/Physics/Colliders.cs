// Stand-in for Unity's Collider family, Rigidbody and Physics (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool mEnabled = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }
        internal Bounds WorldBounds()
        {
            Bounds local = LocalBox();
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 e = Vector3.Scale(local.extents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Quaternion q = t.rotation;
            Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.TransformPoint(local.center), ext * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }


    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        // plain integration: gravity and velocity, frozen axes kept
        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            velocity = v;
            if (v != Vector3.zero) transform.position += v * dt;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        // the layer collision matrix (a project setting in Unity): ignored pairs get no trigger events
        static readonly bool[,] sIgnored = new bool[32, 32];
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { sIgnored[layer1, layer2] = sIgnored[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return sIgnored[layer1, layer2]; }

        // nearest enabled collider of a layer in the mask whose bounds the ray enters (triggers included, like Unity 4)
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Hit(c, ray, distance, out RaycastHit h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }

        internal static bool Hit(Collider c, Ray ray, float distance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            // The test uses the collider's axis-aligned world bounds, so a rotated box is hit
            // wherever its enclosing box is, and a ray that starts inside gives a hit at distance
            // 0; Unity tests the real shape and does not report colliders the ray starts inside.
            if (!c.WorldBounds().IntersectRay(ray, out float d) || d > distance) return false;
            hit.point = ray.GetPoint(d);
            hit.distance = d;
            // The normal is only the reversed ray direction, not the surface normal Unity reports.
            hit.normal = -ray.direction;
            hit.collider = c;
            return true;
        }

        // enabled colliders of active live objects, in creation order
        internal static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents)
                    if (c is Collider col && col.mEnabled && !col.mDestroyed) list.Add(col);
            }
            return list;
        }
    }
}
