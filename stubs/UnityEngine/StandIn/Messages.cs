// Stand-in for Unity's SendMessage family (UnityEngine internals), written for this project; not Unity's code.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    // Reaches public and non-public methods of every script on the object; a parameterless
    // receiver takes a message sent with an argument; IEnumerator receivers run as coroutines.
    internal static class Messages
    {
        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool found = Deliver(go, name, value, hasValue);
            if (!found && options == SendMessageOptions.RequireReceiver) NoReceiver(go, name);
        }

        internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool found = false;
            foreach (Transform t in go.mTransform.SelfAndDescendants().ToList())
                found |= Deliver(t.mGameObject, name, value, hasValue);
            if (!found && options == SendMessageOptions.RequireReceiver) NoReceiver(go, name);
        }

        static void NoReceiver(GameObject go, string name)
        {
            Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
        }

        // messages go to scripts of live, active objects (enabled or not)
        internal static bool Deliver(GameObject go, string name, object value, bool hasValue)
        {
            if (go.mDestroyed || !go.mLive || !go.activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in go.mComponents.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.mDestroyed) continue;
                MethodInfo m = Pick(b, name, value, hasValue, out object[] args);
                if (m == null) continue;
                found = true;
                World.Invoke(b, m, args);
            }
            return found;
        }

        static MethodInfo Pick(MonoBehaviour b, string name, object value, bool hasValue, out object[] args)
        {
            MethodInfo[] ms = World.Methods(b.GetType(), name);
            args = null;
            if (hasValue)
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && Fits(ps[0].ParameterType, value)) { args = new[] { value }; return m; }
                }
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == 0) return m;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && !hasValue)
                {
                    args = new[] { ps[0].ParameterType.IsValueType ? System.Activator.CreateInstance(ps[0].ParameterType) : null };
                    return m;
                }
            }
            return null;
        }

        static bool Fits(System.Type t, object value)
        {
            if (value == null) return !t.IsValueType || System.Nullable.GetUnderlyingType(t) != null;
            return t.IsInstanceOfType(value);
        }
    }
}
