// Stand-in for Unity's coroutine and Invoke scheduling (UnityEngine internals), written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Scheduler
    {
        const float Eps = 1e-4f;
        static readonly List<Coroutine> sRoutines = new List<Coroutine>();
        class Timer { public MonoBehaviour owner; public string method; public float due, rate; }
        static readonly List<Timer> sTimers = new List<Timer>();

        internal static void Clear() { sRoutines.Clear(); sTimers.Clear(); }

        internal static Coroutine Start(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!b.mGameObject.mLive || !b.mGameObject.activeInHierarchy || b.mDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = b, root = routine };
            co.stack.Push(routine);
            sRoutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartByName(MonoBehaviour b, string name, object value, bool hasValue)
        {
            MethodInfo[] ms = World.Methods(b.GetType(), name);
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? ms.FirstOrDefault(x => x.GetParameters().Length <= 1);
            if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            object result;
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return result is IEnumerator it ? Start(b, it) : null;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;   // stopped from inside
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.mSeconds : 0f;
                return;
            }
        }

        static void Finish(Coroutine co) { co.done = true; sRoutines.Remove(co); }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            if (co.wait is WaitForSeconds) return Time.time + Eps >= co.resumeAt;
            if (co.wait is Coroutine other) return other.done;
            // Any other yielded value resumes in the next frame's coroutine phase,
            // WaitForEndOfFrame included; Unity resumes WaitForEndOfFrame at the end of the same
            // frame.
            return true;
        }

        // coroutine and Invoke phase of a frame
        internal static void Tick()
        {
            foreach (Coroutine co in sRoutines.ToArray())
                if (!co.done && Object.Alive(co.owner) && Ready(co)) Step(co);
            foreach (Timer t in sTimers.ToArray())
            {
                if (!sTimers.Contains(t)) continue;
                if (!Object.Alive(t.owner)) { sTimers.Remove(t); continue; }
                if (Time.time + Eps < t.due) continue;
                if (t.rate >= 0) t.due += Math.Max(t.rate, Time.deltaTime); else sTimers.Remove(t);
                MethodInfo m = World.Methods(t.owner.GetType(), t.method).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else World.Invoke(t.owner, m, null);
            }
        }

        internal static void StopAll(MonoBehaviour b) { StopWhere(co => co.owner == (object)b); }
        static void StopWhere(Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in sRoutines.Where(match).ToArray()) Finish(co);
        }

        internal static void Invoke(MonoBehaviour b, string name, float time, float rate)
        {
            sTimers.Add(new Timer { owner = b, method = name, due = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour b, string name)
        {
            sTimers.RemoveAll(t => t.owner == (object)b && (name == null || t.method == name));
        }
    }
}
