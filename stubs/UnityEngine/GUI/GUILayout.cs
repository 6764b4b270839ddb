// Stand-in for Unity's GUILayout and GUILayoutOption (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Only a fixed width or height can be expressed; Unity's options also cover minimum, maximum
    /// and expand sizes.
    /// </summary>
    public sealed class GUILayoutOption
    {
        internal readonly bool mIsWidth;
        internal readonly float mValue;
        internal GUILayoutOption(bool isWidth, float value) { mIsWidth = isWidth; mValue = value; }
    }

    // A simple flow layout: controls go one under the other (side by side in a horizontal group),
    // each as large as its Width/Height options, else its style's fixed size, else as wide as a
    // vertical group (stretching styles) or its content, and as high as its content.
    public static class GUILayout
    {
        class Group
        {
            public bool horizontal, area, window;
            public float x, y, cx, cy, right, bottom, width;
            public Group(bool horizontal, float x, float y, float width)
            {
                this.horizontal = horizontal; this.x = cx = right = x; this.y = cy = bottom = y; this.width = width;
            }
        }

        static readonly Stack<Group> sGroups = new Stack<Group>();
        static Group sTop = new Group(false, 0, 0, 0);

        internal static void BeginBehaviour()
        {
            sGroups.Clear();
            sTop = new Group(false, 0, 0, Screen.width);
        }

        static void Push(Group g) { sGroups.Push(sTop); sTop = g; }

        // Window contents flow from the window's padding.
        internal static void BeginWindow(Rect r, RectOffset padding)
        {
            Push(new Group(false, padding.left, padding.top, r.width - padding.horizontal) { window = true });
        }

        // Returns how far the contents reached (right, bottom).
        internal static Vector2 EndWindow()
        {
            while (sGroups.Count > 0 && !sTop.window) sTop = sGroups.Pop();
            var used = new Vector2(sTop.right, sTop.bottom);
            if (sGroups.Count > 0) sTop = sGroups.Pop();
            return used;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

        static Rect Place(float w, float h)
        {
            var r = new Rect(sTop.cx, sTop.cy, w, h);
            if (sTop.horizontal) sTop.cx += w; else sTop.cy += h;
            sTop.right = Math.Max(sTop.right, r.xMax);
            sTop.bottom = Math.Max(sTop.bottom, r.yMax);
            return r;
        }

        /// <summary>
        /// Style margins are ignored, so neighbouring controls touch, and each control is placed in
        /// the same pass that draws it; Unity adds margins between controls and measures them all
        /// in a separate Layout event first.
        /// </summary>
        static Rect Next(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            float w = -1, h = -1;
            foreach (var o in options) if (o.mIsWidth) w = o.mValue; else h = o.mValue;
            if (w < 0)
                w = style.fixedWidth > 0 ? style.fixedWidth
                  : style.stretchWidth && !sTop.horizontal ? Math.Max(0, sTop.width - (sTop.cx - sTop.x)) : style.CalcSize(content).x;
            if (h < 0) h = style.CalcHeight(content, w);
            return Place(w, h);
        }

        public static void Space(float pixels)
        {
            if (sTop.horizontal) { sTop.cx += pixels; sTop.right = Math.Max(sTop.right, sTop.cx); }
            else { sTop.cy += pixels; sTop.bottom = Math.Max(sTop.bottom, sTop.cy); }
        }

        static void Begin(bool horizontal) { Push(new Group(horizontal, sTop.cx, sTop.cy, Math.Max(0, sTop.width - (sTop.cx - sTop.x)))); }

        static void End()
        {
            if (sGroups.Count == 0 || sTop.area || sTop.window) return;
            Group g = sTop;
            sTop = sGroups.Pop();
            Place(g.right - g.x, g.bottom - g.y);
        }

        /// <summary>
        /// The options of a group are ignored here, unlike Unity, which sizes the group by them.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical(params GUILayoutOption[] options) { Begin(false); }
        public static void EndVertical() { End(); }

        // An area is a GUI group with its own flow.
        public static void BeginArea(Rect screenRect)
        {
            GUI.BeginGroup(screenRect);
            Push(new Group(false, 0, 0, screenRect.width) { area = true });
        }

        public static void EndArea()
        {
            while (sGroups.Count > 0 && !sTop.area && !sTop.window) sTop = sGroups.Pop();
            if (!sTop.area) return;
            sTop = sGroups.Pop();
            GUI.EndGroup();
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            var content = new GUIContent(text);
            style = style ?? GUI.skin.label;
            GUI.Label(Next(content, style, options), content, style);
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, GUI.skin.button, options); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            var content = new GUIContent(text);
            style = style ?? GUI.skin.button;
            return GUI.Button(Next(content, style, options), content, style);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            var content = new GUIContent(text);
            return GUI.Toggle(Next(content, GUI.skin.toggle, options), value, content, GUI.skin.toggle);
        }

        public static string TextArea(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
        {
            style = style ?? GUI.skin.textArea;
            return GUI.TextArea(Next(new GUIContent(text), style, options), text, maxLength, style);
        }

        // The window grows to hold its contents.
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            // The options are ignored here; Unity applies them to the window's size.
            return GuiRunner.Window(id, screenRect, func, new GUIContent(text), GUI.skin.window, false, true);
        }
    }
}
