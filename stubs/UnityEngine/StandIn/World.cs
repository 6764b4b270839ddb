// Stand-in for Unity's object lifetime (UnityEngine internals), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // Live objects, activation, enabling, destruction and reflective calls of Unity messages.
    internal static class World
    {
        static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> sDestroyQueue = new List<(Object, float)>();
        internal static int BuildingTemplate;   // > 0 while Resources builds a prefab template

        internal static void Register(GameObject go) { sObjects.Add(go); }
        internal static List<GameObject> LiveObjects() { return sObjects.Where(g => !g.mDestroyed).ToList(); }

        internal static void Clear()
        {
            foreach (GameObject go in sObjects.ToArray()) if (go.mTransform.mParent == null) DestroyNow(go);
            sObjects.Clear();
            Behaviours.Clear();
            sDestroyQueue.Clear();
        }

        // ---------- components ----------
        internal static Type FindType(string name) { return FindType(name, typeof(Component)); }
        static readonly Dictionary<(string, Type), Type> sTypes = new Dictionary<(string, Type), Type>();
        internal static Type FindType(string name, Type baseType)
        {
            if (name == null) return null;
            if (sTypes.TryGetValue((name, baseType), out Type known)) return known;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
                if (t != null && baseType.IsAssignableFrom(t)) return sTypes[(name, baseType)] = t;
            }
            return null;
        }

        // the components being added whose requirements are being added first: types that require each other
        // (RollItem and ScrollItemWindow) are added once each
        static readonly List<(GameObject, Type)> sAdding = new List<(GameObject, Type)>();

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) { Debug.LogError("AddComponent: unknown component type"); return null; }
            if (type == typeof(Transform)) return go.mTransform;
            sAdding.Add((go, type));
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req == null || go.GetComponent(req) != null || sAdding.Contains((go, req))) continue;
                    Type add = req.IsAbstract ? (req == typeof(Collider) ? typeof(BoxCollider) : null) : req;
                    if (add != null) AddComponent(go, add);
                }
            sAdding.Remove((go, type));
            var c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            Serial.FillNulls(c);
            if (go.mLive) Activate(c);
            return c;
        }

        // registers a component of a live object and runs Awake/OnEnable when its object is active
        internal static void Activate(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            Behaviours.Add(b);
            if (!c.mGameObject.activeInHierarchy) return;
            Wake(b);
            if (b.mEnabled && !b.mDestroyed) Call(b, "OnEnable");
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.mAwoken) return;
            b.mAwoken = true;
            Call(b, "Awake");
        }

        internal static List<Component> Collect(IEnumerable<Transform> transforms, Type type, bool includeInactive)
        {
            var found = new List<Component>();
            foreach (Transform t in transforms)
            {
                if (!includeInactive && !t.mGameObject.activeInHierarchy) continue;
                foreach (Component c in t.mGameObject.mComponents)
                    if (type.IsInstanceOfType(c) && !c.mDestroyed) found.Add(c);
            }
            return found;
        }

        internal static GameObject FindByName(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != parts[0] || (rooted && go.mTransform.mParent != null)) continue;
                GameObject hit = go;
                if (parts.Length > 1)
                {
                    Transform t = go.mTransform.Find(parts[1]);
                    hit = t != null ? t.mGameObject : null;
                }
                if (hit != null && hit.activeInHierarchy) return hit;
            }
            return null;
        }

        // ---------- activation ----------
        internal static void SetActive(GameObject go, bool value, bool recursive)
        {
            var tree = go.mTransform.SelfAndDescendants().ToList();
            var before = tree.Select(t => t.mGameObject.activeInHierarchy).ToList();
            go.mActiveSelf = value;
            if (recursive) foreach (Transform t in tree) t.mGameObject.mActiveSelf = value;
            Transitions(tree, before);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive) return;
            var tree = go.mTransform.SelfAndDescendants().ToList();
            var before = new List<bool>();
            foreach (Transform t in tree)
            {
                bool self = true;
                for (Transform p = t; p != go.mTransform; p = p.mParent) self &= p.mGameObject.mActiveSelf;
                before.Add(wasActive && self);
            }
            Transitions(tree, before);
        }

        static void Transitions(List<Transform> tree, List<bool> before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i].mGameObject;
                bool now = g.activeInHierarchy;
                if (!g.mLive || g.mDestroyed || now == before[i]) continue;
                foreach (Component c in g.mComponents.ToArray())
                {
                    var b = c as MonoBehaviour;
                    if (b == null || b.mDestroyed) continue;
                    if (now)
                    {
                        Wake(b);
                        if (b.mEnabled && !b.mDestroyed) Call(b, "OnEnable");
                    }
                    else
                    {
                        if (b.mEnabled) Call(b, "OnDisable");
                        Scheduler.StopAll(b);
                    }
                }
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.mEnabled == value) return;
            b.mEnabled = value;
            var mb = b as MonoBehaviour;
            if (mb == null || b.mGameObject == null || !b.mGameObject.mLive || b.mDestroyed || !b.mGameObject.activeInHierarchy) return;
            Call(mb, value ? "OnEnable" : "OnDisable");
        }

        // ---------- destruction ----------
        internal static void Destroy(Object obj, float delay)
        {
            if (!Object.Alive(obj)) return;
            sDestroyQueue.Add((obj, Time.time + delay));
        }

        internal static void FlushDestroyQueue()
        {
            var due = sDestroyQueue.Where(e => e.due <= Time.time + 1e-4f).ToList();
            sDestroyQueue.RemoveAll(e => e.due <= Time.time + 1e-4f);
            foreach (var e in due) DestroyNow(e.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.mTransform.SelfAndDescendants().ToList())
                {
                    GameObject g = t.mGameObject;
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.mComponents.ToArray()) Teardown(c, active);
                    g.mDestroyed = true;
                    sObjects.Remove(g);
                }
                if (go.mTransform.mParent != null) go.mTransform.mParent.mChildren.Remove(go.mTransform);
                go.mTransform.mParent = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component comp)
            {
                Teardown(comp, comp.mGameObject.activeInHierarchy);
                comp.mGameObject.mComponents.Remove(comp);
            }
            else obj.mDestroyed = true;
        }

        static void Teardown(Component c, bool active)
        {
            if (c.mDestroyed) return;
            var b = c as MonoBehaviour;
            if (b != null && c.mGameObject.mLive)
            {
                if (active && b.mEnabled) Call(b, "OnDisable");
                if (b.mAwoken) Call(b, "OnDestroy");
                Scheduler.StopAll(b);
                Scheduler.CancelInvoke(b, null);
                Behaviours.Remove(b);
            }
            c.mDestroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child target marks its root as kept, so its whole hierarchy survives a scene load;
            // Unity instead warns that DontDestroyOnLoad only works for root objects.
            if (go != null) go.mTransform.root.mGameObject.mKeepOnLoad = true;
        }

        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in LiveObjects())
                if (go.mTransform.mParent == null && !go.mKeepOnLoad) DestroyNow(go);
        }

        // ---------- reflective calls ----------
        static readonly Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();

        // methods of that name declared on the type and its bases (most derived first), public or not
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (sMethods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
            return sMethods[(type, name)] = list.ToArray();
        }

        internal static bool Has(MonoBehaviour b, string name) { return Methods(b.GetType(), name).Any(m => m.GetParameters().Length == 0); }

        // calls a parameterless Unity message if the behaviour has one; an IEnumerator result runs as a coroutine
        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m != null) Invoke(b, m, null);
        }

        internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            // Any message returning an IEnumerator becomes a coroutine here, Update included;
            // Unity reports a script error for an Update written as a coroutine.
            if (result is IEnumerator routine) return Scheduler.Start(b, routine);
            return result;
        }
    }
}
