// Stand-in for Unity's Object.Instantiate (UnityEngine internals), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    // Copies a GameObject tree with its components; references into the copied tree point at the copies.
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null) return original.CloneAsset();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = CloneTree(srcRoot, null, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var (src, dst) in pairs)
            {
                if (dst is MonoBehaviour) Serial.CopyFields(src, dst, map);
                else { Serial.CopyEngineComponent(src, dst, map); dst.Cloned(); }
                if (dst is Behaviour b) b.mEnabled = ((Behaviour)src).mEnabled;
            }
            if (position.HasValue) root.mTransform.position = position.Value;
            if (rotation.HasValue) root.mTransform.rotation = rotation.Value;

            if (World.BuildingTemplate == 0)
            {
                var all = new List<GameObject>();
                foreach (Transform t in root.mTransform.SelfAndDescendants()) all.Add(t.mGameObject);
                foreach (GameObject g in all) { g.mLive = true; World.Register(g); }
                foreach (GameObject g in all)
                    foreach (Component c in g.mComponents.ToArray())
                        if (!c.mDestroyed && !g.mDestroyed) World.Activate(c);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
            g.mActiveSelf = src.mActiveSelf;
            map[src] = g;
            map[src.mTransform] = g.mTransform;
            Transform st = src.mTransform, dt = g.mTransform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (parent != null) { dt.mParent = parent; parent.mChildren.Add(dt); }
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.mGameObject = g;
                g.mComponents.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.mChildren) CloneTree(child.mGameObject, dt, map, pairs);
            return g;
        }
    }
}
