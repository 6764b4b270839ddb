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
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Write("Warning: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.Write("Error: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Engine.Write("Exception: " + e); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
    }
}
