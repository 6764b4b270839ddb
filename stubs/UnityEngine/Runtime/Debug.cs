// Stand-in for Unity's Debug (UnityEngine), written for this project; not Unity's code.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    // Lines go to Engine.Log (and the console when Engine.EchoLog).
    public static class Debug
    {
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) { Engine.Write(Text(message)); }
        public static void LogWarning(object message) { Engine.Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Engine.Write("Error: " + Text(message)); }
        public static void LogException(Exception e) { Engine.Write("Exception: " + e); }
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
    }
}
