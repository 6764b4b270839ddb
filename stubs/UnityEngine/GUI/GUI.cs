// Stand-in for Unity's GUI (UnityEngine), written for this project; not Unity's code.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin sDefaultSkin = new GUISkin(), sSkin;

        public static GUISkin skin { get { return sSkin ?? sDefaultSkin; } set { sSkin = value; } }
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static bool enabled = true;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        // Unity resets these before each behaviour's OnGUI.
        internal static void BeginBehaviour()
        {
            color = backgroundColor = contentColor = Color.white;
            enabled = true;
            depth = 0;
            matrix = Matrix4x4.identity;
            sSkin = null;
        }

        internal static void ResetSkin() { sDefaultSkin = new GUISkin(); sSkin = null; }

        static GUIContent C(string text) { return new GUIContent(text); }
        static GUIContent C(Texture image) { return new GUIContent(image); }
        static Texture Shown(GUIContent content, GUIStyleState state) { return content.image ?? state.background; }

        public static void Label(Rect position, string text) { Label(position, C(text), skin.label); }
        public static void Label(Rect position, Texture image) { Label(position, C(image), skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, C(text), style); }
        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            GuiRunner.Control("Label", position, content.text, Shown(content, (style ?? skin.label).normal), false);
        }

        public static void Box(Rect position, string text) { Box(position, C(text), skin.box); }
        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            GuiRunner.Control("Box", position, content.text, Shown(content, (style ?? skin.box).normal), false);
        }

        public static bool Button(Rect position, string text) { return Button(position, C(text), skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, C(text), style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return GuiRunner.Control("Button", position, content.text, Shown(content, (style ?? skin.button).normal), true);
        }

        public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, C(text), skin.toggle); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, C(text), style); }
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
        {
            style = style ?? skin.toggle;
            GUIStyleState state = value && style.onNormal.background != null ? style.onNormal : style.normal;
            return GuiRunner.Control("Toggle", position, content.text, Shown(content, state), true) ? !value : value;
        }

        // Text fields take the pointer but are never edited: there is no keyboard.
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            GuiRunner.Control("TextField", position, text, (style ?? skin.textField).normal.background, true);
            return text;
        }

        public static string TextArea(Rect position, string text) { return TextArea(position, text, -1, skin.textArea); }
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
        {
            GuiRunner.Control("TextArea", position, text, (style ?? skin.textArea).normal.background, true);
            return text;
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0); }
        /// <summary>
        /// scaleMode, alphaBlend and imageAspect are ignored, so only the rect is recorded; Unity
        /// fits, crops or stretches the image inside the rect as scaleMode says.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            if (image != null) GuiRunner.Control("Texture", position, null, image, false);
        }

        /// <summary>
        /// texCoords is ignored here; Unity draws only that part of the texture.
        /// </summary>
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
            if (image != null) GuiRunner.Control("Texture", position, null, image, false);
        }

        // A group moves and clips what is drawn inside it.
        public static void BeginGroup(Rect position) { GuiRunner.BeginGroup(position, Vector2.zero); }
        public static void EndGroup() { GuiRunner.EndGroup(); }

        // Shows viewRect scrolled by scrollPosition, kept within the content, clipped to position.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            // No scrollbars are drawn and no room is kept for them, unlike Unity, which shows them
            // when viewRect is larger than position; the scroll position changes only through this
            // clamp, never by wheel or drag.
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
            GuiRunner.BeginGroup(position, new Vector2(-viewRect.x - scrollPosition.x, -viewRect.y - scrollPosition.y));
            return scrollPosition;
        }
        public static void EndScrollView() { GuiRunner.EndGroup(); }

        /// <summary>
        /// The window function runs at once, inside this call, and its controls are recorded in
        /// call order; in Unity window functions run after OnGUI returns and windows draw above the
        /// other controls.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            return GuiRunner.Window(id, clientRect, func, C(text), skin.window, false, false);
        }

        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return ModalWindow(id, clientRect, func, C(text), skin.window); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return ModalWindow(id, clientRect, func, C(text), style); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
        {
            return GuiRunner.Window(id, clientRect, func, content, style ?? skin.window, true, false);
        }
    }
}
