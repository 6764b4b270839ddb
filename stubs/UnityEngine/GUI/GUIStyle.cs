// Stand-in for Unity's GUIStyle, GUIStyleState, RectOffset, GUIContent, GUISkin and GUI enums (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
    public enum TextClipping { Overflow, Clip }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
        public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap, richText = true, stretchWidth = true, stretchHeight;
        public TextClipping clipping;
        public ImagePosition imagePosition;
        public Vector2 contentOffset;
        public float fixedWidth, fixedHeight;

        public GUIStyle() { }
        // Copies the states and offsets too, so changing the copy leaves the original alone.
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
            border = Copy(other.border); margin = Copy(other.margin); padding = Copy(other.padding); overflow = Copy(other.overflow);
            font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
            clipping = other.clipping; imagePosition = other.imagePosition; contentOffset = other.contentOffset;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
        }

        static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
        static RectOffset Copy(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }

        // Rough text metrics: characters half the font size wide, lines 1.2 font sizes high.
        float size { get { return fontSize > 0 ? fontSize : 14; } }
        float lineHeight { get { return size * 1.2f; } }

        public Vector2 CalcSize(GUIContent content)
        {
            float w = 0, h = 0;
            if (content.image != null) { w = content.image.width; h = content.image.height; }
            if (!string.IsNullOrEmpty(content.text))
            {
                string[] lines = content.text.Split('\n');
                foreach (string l in lines) w = Math.Max(w, l.Length * size * 0.5f);
                h = Math.Max(h, lines.Length * lineHeight);
            }
            return new Vector2(fixedWidth > 0 ? fixedWidth : w + padding.horizontal, fixedHeight > 0 ? fixedHeight : h + padding.vertical);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0) return fixedHeight;
            if (!wordWrap || string.IsNullOrEmpty(content.text)) return CalcSize(content).y;
            // Wrapping counts characters, so a line breaks mid-word; Unity wraps at word
            // boundaries using the font's real glyph widths.
            float perLine = Math.Max(1f, (width - padding.horizontal) / (size * 0.5f));
            int lines = 0;
            foreach (string l in content.text.Split('\n')) lines += Math.Max(1, (int)Math.Ceiling(l.Length / perLine));
            return lines * lineHeight + padding.vertical;
        }
    }

    [Serializable]
    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        /// <summary>
        /// Each read gives a new instance here, while Unity's none is one shared instance.
        /// </summary>
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = Named("box"), button = Named("button"), toggle = Named("toggle"), label = Named("label", true),
            textField = Named("textfield"), textArea = Named("textarea", true), window = Named("window");
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUISkin() { window.padding = new RectOffset(8, 8, 20, 8); }

        static GUIStyle Named(string name, bool wordWrap = false) { return new GUIStyle { name = name, wordWrap = wordWrap }; }
    }
}
