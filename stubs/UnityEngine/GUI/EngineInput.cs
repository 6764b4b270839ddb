// Stand-in for Unity's input delivery: the engine control members for pointer input and GUI controls (UnityEngine internals), written for this project; not Unity's code.
// Surface only in this version; the GUI helper implements the bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        public static IReadOnlyList<GuiControl> Controls { get; internal set; } = new List<GuiControl>();
        public static void Click(float x, float y) { PointerDown(x, y); PointerUp(x, y); }
        public static void Drag(float x1, float y1, float x2, float y2, int steps = 10)
        {
            PointerDown(x1, y1);
            for (int i = 1; i <= steps; i++) PointerMove(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            PointerUp(x2, y2);
        }
        public static void PointerDown(float x, float y) { InputState.Pointer(x, y, true); Frame(); }
        public static void PointerMove(float x, float y) { InputState.Pointer(x, y, true); Frame(); }
        public static void PointerUp(float x, float y) { InputState.Pointer(x, y, false); Frame(); }
        public static GuiControl Find(string textOrTexture)
        {
            foreach (GuiControl c in Controls)
                if (c.Text != null && c.Text.Contains(textOrTexture) || c.Texture != null && c.Texture.Contains(textOrTexture)) return c;
            return null;
        }
        public static void ClickControl(string textOrTexture)
        {
            GuiControl c = Find(textOrTexture) ?? throw new InvalidOperationException("No control '" + textOrTexture + "' in the last frame");
            Click(c.Rect.center.x, c.Rect.center.y);
        }
    }
}
