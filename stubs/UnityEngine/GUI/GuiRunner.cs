// Stand-in for Unity's OnGUI driver (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    // One control drawn in the last frame, in screen pixels (origin top-left).
    public class GuiControl
    {
        public string Kind;
        public Rect Rect;
        public string Text;
        public string Texture;
        public bool Enabled;
        public string Owner;

        public override string ToString()
        {
            return string.Format("{0} [{1:0} {2:0} {3:0} {4:0}] \"{5}\" {6}{7} ({8})", Kind, Rect.x, Rect.y, Rect.width, Rect.height,
                                 Text, Texture, Enabled ? "" : " disabled", Owner);
        }
    }

    // Runs the OnGUI passes of a frame and keeps the GUI state of the pass in progress:
    // group offsets and clip rects, the pointer event, modal windows, the controls drawn.
    public static class GuiRunner
    {
        internal static bool sRepaint;                   // repaint pass (records) or event pass (pointer)
        internal static string sOwner;
        internal static Vector2 sOffset;                 // origin of the current group, in GUI space before GUI.matrix
        internal static Rect sClip;                      // visible area, same space
        static readonly Stack<KeyValuePair<Vector2, Rect>> sGroups = new Stack<KeyValuePair<Vector2, Rect>>();
        internal static int sInModal;                    // > 0 while a modal window function runs
        internal static bool sModalThisFrame, sModalLastFrame;
        static List<GuiControl> sControls = new List<GuiControl>();
        internal static IReadOnlyList<GuiControl> sLast = new List<GuiControl>();
        static Dictionary<MonoBehaviour, int> sDepths = new Dictionary<MonoBehaviour, int>(ReferenceEqualityComparer.Instance);
        static int sNextId;

        public static void Reset()
        {
            sDepths.Clear();
            sControls = new List<GuiControl>();
            sLast = sControls;
            sModalThisFrame = sModalLastFrame = false;
            sNextId = 0;
            GUIUtility.hotControl = 0;
            GUI.ResetSkin();
            EndPass();
        }

        public static void Run(IList<MonoBehaviour> behaviours, Action<MonoBehaviour> callOnGUI)
        {
            // topmost first: lower depth (as set in the last frame), then later created
            var depths = new Dictionary<MonoBehaviour, int>(ReferenceEqualityComparer.Instance);
            foreach (var b in behaviours) depths[b] = sDepths.TryGetValue(b, out int d) ? d : 0;
            sDepths = depths;
            var order = behaviours.Select((b, i) => (b, i)).OrderBy(x => depths[x.b]).ThenByDescending(x => x.i).Select(x => x.b).ToList();
            sControls = new List<GuiControl>();
            if (InputState.sEvent != EventType.Ignore)
            {
                sRepaint = false;
                Event.current = new Event { type = InputState.sEvent };
                foreach (var b in order) Pass(b, callOnGUI);
                if (InputState.sEvent == EventType.MouseUp) GUIUtility.hotControl = 0;
            }
            sRepaint = true;
            Event.current = new Event { type = EventType.Repaint };
            for (int i = order.Count - 1; i >= 0; i--) Pass(order[i], callOnGUI);
            EndPass();
            sLast = sControls;
            sModalLastFrame = sModalThisFrame;
            sModalThisFrame = false;
        }

        static void Pass(MonoBehaviour b, Action<MonoBehaviour> callOnGUI)
        {
            sOwner = b.GetType().Name;
            sOffset = Vector2.zero;
            sClip = new Rect(0, 0, Screen.width, Screen.height);
            sGroups.Clear();
            sInModal = 0;
            GUI.BeginBehaviour();
            GUILayout.BeginBehaviour();
            try { callOnGUI(b); }
            finally { sDepths[b] = GUI.depth; }
        }

        static void EndPass()
        {
            Event.current = null;
            sOwner = null;
            sGroups.Clear();
            sInModal = 0;
        }

        internal static void BeginGroup(Rect r, Vector2 contentOffset)
        {
            sGroups.Push(new KeyValuePair<Vector2, Rect>(sOffset, sClip));
            var abs = new Rect(r.x + sOffset.x, r.y + sOffset.y, r.width, r.height);
            sClip = Intersect(sClip, abs);
            sOffset = abs.position + contentOffset;
        }

        internal static void EndGroup()
        {
            if (sGroups.Count == 0) return;
            var g = sGroups.Pop();
            sOffset = g.Key;
            sClip = g.Value;
        }

        static Rect Intersect(Rect a, Rect b)
        {
            return Rect.MinMaxRect(Math.Max(a.xMin, b.xMin), Math.Max(a.yMin, b.yMin),
                                   Math.Max(Math.Max(a.xMin, b.xMin), Math.Min(a.xMax, b.xMax)),
                                   Math.Max(Math.Max(a.yMin, b.yMin), Math.Min(a.yMax, b.yMax)));
        }

        // Screen bounding box of a rect in GUI space (after GUI.matrix).
        static Rect ToScreen(Rect r)
        {
            var m = GUI.matrix;
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var p in new[] { new Vector3(r.xMin, r.yMin, 0), new Vector3(r.xMax, r.yMin, 0), new Vector3(r.xMin, r.yMax, 0), new Vector3(r.xMax, r.yMax, 0) })
            {
                Vector3 s = m.MultiplyPoint3x4(p);
                x0 = Math.Min(x0, s.x); y0 = Math.Min(y0, s.y); x1 = Math.Max(x1, s.x); y1 = Math.Max(y1, s.y);
            }
            return Rect.MinMaxRect(x0, y0, x1, y1);
        }

        // A point of the current group on the screen, and back.
        internal static Vector2 ToScreen(Vector2 local)
        {
            Vector3 p = GUI.matrix.MultiplyPoint3x4(new Vector3(local.x + sOffset.x, local.y + sOffset.y, 0));
            return new Vector2(p.x, p.y);
        }

        internal static Vector2 ToLocal(Vector2 screen)
        {
            Vector3 p = GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(screen.x, screen.y, 0));
            return new Vector2(p.x - sOffset.x, p.y - sOffset.y);
        }

        internal static bool Hits(Rect r, Vector2 screen)
        {
            Vector2 p = ToLocal(screen);
            return r.Contains(p) && sClip.Contains(p + sOffset);
        }

        // Records a control (repaint pass) or offers it the pointer (event pass).
        // Returns true when a click completes on it: pointer up inside, the press having begun inside.
        internal static bool Control(string kind, Rect r, string text, Texture image, bool takesPointer)
        {
            if (sOwner == null) return false;
            if (sRepaint)
            {
                var abs = new Rect(r.x + sOffset.x, r.y + sOffset.y, r.width, r.height);
                Rect vis = Intersect(ToScreen(sClip), ToScreen(abs));
                if (vis.width > 0 && vis.height > 0)
                    sControls.Add(new GuiControl { Kind = kind, Rect = vis, Text = text, Texture = image != null ? image.name : null,
                                                   Enabled = GUI.enabled, Owner = sOwner });
                return false;
            }
            Event e = Event.current;
            if (!takesPointer || !GUI.enabled || (GUIUtility.hasModalWindow && sInModal == 0)) return false;
            if (e.type == EventType.MouseDown && Hits(r, InputState.sGuiPosition))
            {
                e.Use();
                GUIUtility.hotControl = ++sNextId;
                return false;
            }
            if (e.type == EventType.MouseUp && Hits(r, InputState.sGuiPosition) && Hits(r, InputState.sDownPosition))
            {
                e.Use();
                return true;
            }
            return false;
        }

        // A window: records its frame, runs its function inside it, then keeps the pointer from what lies behind.
        // A layout window grows to hold its contents.
        internal static Rect Window(int id, Rect r, GUI.WindowFunction func, GUIContent content, GUIStyle style, bool modal, bool layout)
        {
            if (modal) sModalThisFrame = true;
            Control("Window", r, content.text, content.image ?? style.normal.background, false);
            BeginGroup(r, Vector2.zero);
            if (modal) sInModal++;
            RectOffset pad = layout ? style.padding : new RectOffset();
            GUILayout.BeginWindow(r, pad);
            Vector2 used;
            try { func(id); }
            finally
            {
                used = GUILayout.EndWindow();
                if (modal) sInModal--;
                EndGroup();
            }
            Event e = Event.current;
            if (!sRepaint && (e.type == EventType.MouseDown || e.type == EventType.MouseUp) && Hits(r, InputState.sGuiPosition)
                && (!GUIUtility.hasModalWindow || modal || sInModal > 0))
                e.Use();
            if (layout) { r.width = Math.Max(r.width, used.x + pad.right); r.height = Math.Max(r.height, used.y + pad.bottom); }
            return r;
        }
    }
}
