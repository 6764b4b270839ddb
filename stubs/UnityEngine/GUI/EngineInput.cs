// Stand-in for Unity's pointer input as the host and tests drive it (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        // Controls drawn in the last frame, back to front.
        public static IReadOnlyList<GuiControl> Controls { get { return GuiRunner.sLast; } }

        public static void PointerDown(float x, float y) { InputState.Queue(EventType.MouseDown, x, y); Frame(); }
        public static void PointerMove(float x, float y) { InputState.Queue(EventType.MouseMove, x, y); Frame(); }
        public static void PointerUp(float x, float y) { InputState.Queue(EventType.MouseUp, x, y); Frame(); }

        public static void Click(float x, float y) { PointerDown(x, y); PointerUp(x, y); }

        public static void Drag(float x1, float y1, float x2, float y2, int steps = 10)
        {
            PointerDown(x1, y1);
            for (int i = 1; i <= steps; i++) PointerMove(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            PointerUp(x2, y2);
        }

        public static GuiControl Find(string textOrTexture)
        {
            foreach (GuiControl c in Controls)
                if ((c.Text != null && c.Text.Contains(textOrTexture)) || (c.Texture != null && c.Texture.Contains(textOrTexture))) return c;
            return null;
        }

        public static void ClickControl(string textOrTexture)
        {
            GuiControl c = Find(textOrTexture);
            if (c == null) throw new InvalidOperationException("No control \"" + textOrTexture + "\" was drawn in the last frame");
            Click(c.Rect.center.x, c.Rect.center.y);
        }
    }
}
