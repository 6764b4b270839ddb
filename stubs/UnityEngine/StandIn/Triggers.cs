// Stand-in for Unity's trigger events (UnityEngine internals), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // Unity's rule: a pair of overlapping colliders where at least one is a trigger and at least one
    // has a Rigidbody (kinematic counts). Enter/Stay/Exit(Collider other) go to the scripts of both
    // objects, disabled ones included. A pair whose collider is destroyed or deactivated gets no Exit.
    internal static class Triggers
    {
        static List<(Collider a, Collider b)> sPairs = new List<(Collider, Collider)>();

        internal static void Clear() { sPairs.Clear(); }

        internal static void Run()
        {
            List<Collider> cols = Physics.Colliders();
            var bodies = cols.ConvertAll(c => c.attachedRigidbody);
            var bounds = cols.ConvertAll(c => c.WorldBounds());
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!(a.isTrigger || b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (Physics.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra != null && ReferenceEquals(ra, rb)) continue;
                    if (Overlap(bounds[i], bounds[j])) now.Add((a, b));
                }
            var live = new HashSet<Collider>(cols);
            List<(Collider, Collider)> before = sPairs;
            sPairs = now;
            foreach (var p in now) Notify(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before)
                if (!now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)) Notify(p, "OnTriggerExit");
        }

        /// <summary>
        /// Colliders are tested only by their axis-aligned world bounds, so spheres, capsules and
        /// rotated boxes can overlap here where Unity's shape test finds them apart.
        /// </summary>
        static bool Overlap(Bounds x, Bounds y)
        {
            Vector3 a = x.min, b = x.max, c = y.min, d = y.max;
            for (int i = 0; i < 3; i++)
            {
                bool flat = a[i] == b[i] || c[i] == d[i];
                if (flat ? a[i] > d[i] || b[i] < c[i] : a[i] >= d[i] || b[i] <= c[i]) return false;
            }
            return true;
        }

        static void Notify((Collider a, Collider b) p, string message)
        {
            Send(p.a, p.b, message);
            Send(p.b, p.a, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (self.mDestroyed || other.mDestroyed || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.mComponents.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.mDestroyed) continue;
                MethodInfo[] ms = World.Methods(b.GetType(), message);
                MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collider)))
                    ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m != null) World.Invoke(b, m, m.GetParameters().Length == 1 ? new object[] { other } : null);
            }
        }
    }
}
