// Stand-in for Unity's GUILayout and GUILayoutOption (UnityEngine), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, MinWidth, MinHeight, ExpandWidth }
        internal readonly Kind mKind;
        internal readonly float mValue;
        internal GUILayoutOption(Kind kind, float value) { mKind = kind; mValue = value; }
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

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0); }

        static Rect Place(float w, float h)
        {
            var r = new Rect(sTop.cx, sTop.cy, w, h);
            if (sTop.horizontal) sTop.cx += w; else sTop.cy += h;
            sTop.right = Math.Max(sTop.right, r.xMax);
            sTop.bottom = Math.Max(sTop.bottom, r.yMax);
            return r;
        }

        static Rect Next(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            float w = -1, h = -1, minW = 0, minH = 0;
            bool stretch = style.stretchWidth;
            foreach (var o in options)
                switch (o.mKind)
                {
                    case GUILayoutOption.Kind.Width: w = o.mValue; break;
                    case GUILayoutOption.Kind.Height: h = o.mValue; break;
                    case GUILayoutOption.Kind.MinWidth: minW = o.mValue; break;
                    case GUILayoutOption.Kind.MinHeight: minH = o.mValue; break;
                    case GUILayoutOption.Kind.ExpandWidth: stretch = o.mValue != 0; break;
                }
            float room = Math.Max(0, sTop.width - (sTop.cx - sTop.x));
            if (w < 0) w = style.fixedWidth > 0 ? style.fixedWidth : stretch && !sTop.horizontal ? room : style.CalcSize(content).x;
            if (h < 0) h = style.CalcHeight(content, w);
            return Place(Math.Max(w, minW), Math.Max(h, minH));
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

        public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true); }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Begin(true); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical(params GUILayoutOption[] options) { Begin(false); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Begin(false); }
        public static void EndVertical() { End(); }

        // An area is a GUI group with its own flow.
        public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIContent.none, GUIStyle.none); }
        public static void BeginArea(Rect screenRect, string text) { BeginArea(screenRect, new GUIContent(text), GUIStyle.none); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect, GUIContent.none, style); }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { BeginArea(screenRect, new GUIContent(text), style); }
        public static void BeginArea(Rect screenRect, Texture image, GUIStyle style) { BeginArea(screenRect, new GUIContent(image), style); }
        public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style)
        {
            GUI.BeginGroup(screenRect, content, style);
            Push(new Group(false, 0, 0, screenRect.width) { area = true });
        }

        public static void EndArea()
        {
            while (sGroups.Count > 0 && !sTop.area && !sTop.window) sTop = sGroups.Pop();
            if (!sTop.area) return;
            sTop = sGroups.Pop();
            GUI.EndGroup();
        }

        public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
        public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            style = style ?? GUI.skin.label;
            GUI.Label(Next(content, style, options), content, style);
        }

        public static void Box(string text, params GUILayoutOption[] options) { Box(new GUIContent(text), GUI.skin.box, options); }
        public static void Box(Texture image, params GUILayoutOption[] options) { Box(new GUIContent(image), GUI.skin.box, options); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(text), style, options); }
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(image), style, options); }
        static void Box(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            style = style ?? GUI.skin.box;
            GUI.Box(Next(content, style, options), content, style);
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            style = style ?? GUI.skin.button;
            return GUI.Button(Next(content, style, options), content, style);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(text), GUI.skin.toggle, options); }
        public static bool Toggle(bool value, Texture image, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(image), GUI.skin.toggle, options); }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return Toggle(value, content, GUI.skin.toggle, options); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(text), style, options); }
        public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(image), style, options); }
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            style = style ?? GUI.skin.toggle;
            return GUI.Toggle(Next(content, style, options), value, content, style);
        }

        public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, GUI.skin.textField, options); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            style = style ?? GUI.skin.textField;
            return GUI.TextField(Next(new GUIContent(text), style, options), text, style);
        }

        public static string TextArea(string text, params GUILayoutOption[] options) { return TextArea(text, -1, GUI.skin.textArea, options); }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return TextArea(text, -1, style, options); }
        public static string TextArea(string text, int maxLength, params GUILayoutOption[] options) { return TextArea(text, maxLength, GUI.skin.textArea, options); }
        public static string TextArea(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
        {
            style = style ?? GUI.skin.textArea;
            return GUI.TextArea(Next(new GUIContent(text), style, options), text, maxLength, style);
        }

        // The window grows to hold its contents.
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return Window(id, screenRect, func, new GUIContent(text), GUI.skin.window, options); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, Texture image, params GUILayoutOption[] options) { return Window(id, screenRect, func, new GUIContent(image), GUI.skin.window, options); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, params GUILayoutOption[] options) { return Window(id, screenRect, func, content, GUI.skin.window, options); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { return Window(id, screenRect, func, new GUIContent(text), style, options); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, Texture image, GUIStyle style, params GUILayoutOption[] options) { return Window(id, screenRect, func, new GUIContent(image), style, options); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return GuiRunner.Window(id, screenRect, func, content, style ?? GUI.skin.window, false, true);
        }
    }
}
