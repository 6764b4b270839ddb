// Stand-in for Unity's OnGUI dispatch (UnityEngine internals), written for this project; not Unity's code.
// Hook called by the engine; the GUI helper implements it.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class GuiRunner
    {
        public static void Reset() { GUI.skin = null; GUI.depth = 0; GUI.matrix = Matrix4x4.identity; GUI.color = Color.white; GUI.enabled = true; }

        // called once per frame with the active, enabled behaviours that have OnGUI, in creation order
        public static void Run(IList<MonoBehaviour> behaviours, Action<MonoBehaviour> callOnGUI)
        {
            Event.current = new Event { type = EventType.Repaint };
            foreach (MonoBehaviour b in behaviours) callOnGUI(b);
        }
    }

    public class GuiControl
    {
        public string Kind;
        public Rect Rect;
        public string Text;
        public string Texture;
        public bool Enabled;
        public string Owner;
    }
}
