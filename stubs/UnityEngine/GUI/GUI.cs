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
        public static bool enabled = true, changed;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static string tooltip = "";

        // Unity resets these before each behaviour's OnGUI.
        internal static void BeginBehaviour()
        {
            color = backgroundColor = contentColor = Color.white;
            enabled = true;
            changed = false;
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
        public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, C(text), style); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, C(image), style); }
        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            GuiRunner.Control("Label", position, content.text, Shown(content, (style ?? skin.label).normal), false);
        }

        public static void Box(Rect position, string text) { Box(position, C(text), skin.box); }
        public static void Box(Rect position, Texture image) { Box(position, C(image), skin.box); }
        public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, C(text), style); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, C(image), style); }
        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            GuiRunner.Control("Box", position, content.text, Shown(content, (style ?? skin.box).normal), false);
        }

        public static bool Button(Rect position, string text) { return Button(position, C(text), skin.button); }
        public static bool Button(Rect position, Texture image) { return Button(position, C(image), skin.button); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, C(text), style); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, C(image), style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return GuiRunner.Control("Button", position, content.text, Shown(content, (style ?? skin.button).normal), true);
        }

        // Fires like Button here: there is no held-down repetition to model.
        public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, C(text), skin.button); }
        public static bool RepeatButton(Rect position, Texture image) { return RepeatButton(position, C(image), skin.button); }
        public static bool RepeatButton(Rect position, GUIContent content) { return RepeatButton(position, content, skin.button); }
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return RepeatButton(position, C(text), style); }
        public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return RepeatButton(position, C(image), style); }
        public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
        {
            return GuiRunner.Control("RepeatButton", position, content.text, Shown(content, (style ?? skin.button).normal), true);
        }

        public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, C(text), skin.toggle); }
        public static bool Toggle(Rect position, bool value, Texture image) { return Toggle(position, value, C(image), skin.toggle); }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, skin.toggle); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, C(text), style); }
        public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return Toggle(position, value, C(image), style); }
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
        {
            style = style ?? skin.toggle;
            GUIStyleState state = value && style.onNormal.background != null ? style.onNormal : style.normal;
            if (!GuiRunner.Control("Toggle", position, content.text, Shown(content, state), true)) return value;
            changed = true;
            return !value;
        }

        // Text fields take the pointer but are never edited: there is no keyboard.
        public static string TextField(Rect position, string text) { return TextField(position, text, -1, skin.textField); }
        public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, skin.textField); }
        public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            GuiRunner.Control("TextField", position, text, (style ?? skin.textField).normal.background, true);
            return text;
        }

        public static string TextArea(Rect position, string text) { return TextArea(position, text, -1, skin.textArea); }
        public static string TextArea(Rect position, string text, int maxLength) { return TextArea(position, text, maxLength, skin.textArea); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text, -1, style); }
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
        {
            GuiRunner.Control("TextArea", position, text, (style ?? skin.textArea).normal.background, true);
            return text;
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            if (image != null) GuiRunner.Control("Texture", position, null, image, false);
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTextureWithTexCoords(position, image, texCoords, true); }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
        {
            if (image != null) GuiRunner.Control("Texture", position, null, image, false);
        }

        // A group moves and clips what is drawn inside it; its own content is drawn like a Box.
        public static void BeginGroup(Rect position) { GuiRunner.BeginGroup(position, Vector2.zero); }
        public static void BeginGroup(Rect position, string text) { BeginGroup(position, C(text), GUIStyle.none); }
        public static void BeginGroup(Rect position, Texture image) { BeginGroup(position, C(image), GUIStyle.none); }
        public static void BeginGroup(Rect position, GUIContent content) { BeginGroup(position, content, GUIStyle.none); }
        public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
        public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, C(text), style); }
        public static void BeginGroup(Rect position, Texture image, GUIStyle style) { BeginGroup(position, C(image), style); }
        public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
        {
            if (content.text != "" || Shown(content, style.normal) != null) Box(position, content, style);
            GuiRunner.BeginGroup(position, Vector2.zero);
        }
        public static void EndGroup() { GuiRunner.EndGroup(); }

        // Shows viewRect scrolled by scrollPosition, kept within the content, clipped to position.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
            GuiRunner.BeginGroup(position, new Vector2(-viewRect.x - scrollPosition.x, -viewRect.y - scrollPosition.y));
            return scrollPosition;
        }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return BeginScrollView(position, scrollPosition, viewRect);
        }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            return BeginScrollView(position, scrollPosition, viewRect);
        }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            return BeginScrollView(position, scrollPosition, viewRect);
        }
        public static void EndScrollView() { GuiRunner.EndGroup(); }
        public static void EndScrollView(bool handleScrollWheel) { GuiRunner.EndGroup(); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, C(text), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, C(image), skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, C(text), style); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return Window(id, clientRect, func, C(image), style); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style)
        {
            return GuiRunner.Window(id, clientRect, func, title, style ?? skin.window, false, false);
        }

        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return ModalWindow(id, clientRect, func, C(text), skin.window); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, Texture image) { return ModalWindow(id, clientRect, func, C(image), skin.window); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content) { return ModalWindow(id, clientRect, func, content, skin.window); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return ModalWindow(id, clientRect, func, C(text), style); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return ModalWindow(id, clientRect, func, C(image), style); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
        {
            return GuiRunner.Window(id, clientRect, func, content, style ?? skin.window, true, false);
        }
    }
}
