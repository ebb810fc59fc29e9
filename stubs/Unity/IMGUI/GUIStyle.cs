// Stand-in for Unity's API: UnityEngine.GUIStyle, a plain bag of the style settings callers set; sizes come from the text length.
using System;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class GUIStyle
    {
        private const float CharWidth = 7f;
        private const float TextLineHeight = 14f;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal = other.normal.Copy();
            hover = other.hover.Copy();
            active = other.active.Copy();
            focused = other.focused.Copy();
            onNormal = other.onNormal.Copy();
            onHover = other.onHover.Copy();
            onActive = other.onActive.Copy();
            onFocused = other.onFocused.Copy();
            border = Copy(other.border);
            margin = Copy(other.margin);
            padding = Copy(other.padding);
            overflow = Copy(other.overflow);
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            clipping = other.clipping;
            imagePosition = other.imagePosition;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            stretchWidth = other.stretchWidth;
            stretchHeight = other.stretchHeight;
        }

        public static GUIStyle none
        {
            get { return new GUIStyle(); }
        }

        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public GUIStyleState hover { get; set; } = new GUIStyleState();

        public GUIStyleState active { get; set; } = new GUIStyleState();

        public GUIStyleState focused { get; set; } = new GUIStyleState();

        public GUIStyleState onNormal { get; set; } = new GUIStyleState();

        public GUIStyleState onHover { get; set; } = new GUIStyleState();

        public GUIStyleState onActive { get; set; } = new GUIStyleState();

        public GUIStyleState onFocused { get; set; } = new GUIStyleState();

        public RectOffset border { get; set; } = new RectOffset();

        public RectOffset margin { get; set; } = new RectOffset();

        public RectOffset padding { get; set; } = new RectOffset();

        public RectOffset overflow { get; set; } = new RectOffset();

        public Font font { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; }

        public bool wordWrap { get; set; }

        public bool richText { get; set; }

        public TextClipping clipping { get; set; }

        public ImagePosition imagePosition { get; set; }

        public float fixedWidth { get; set; }

        public float fixedHeight { get; set; }

        public bool stretchWidth { get; set; } = true;

        public bool stretchHeight { get; set; }

        /// <summary>
        /// Text is measured at 7 pixels per character of the longest line and 14 per line plus 4
        /// and the padding, at least 18 high, with 18 more width for an image; font, size and
        /// wrapping are ignored, unlike Unity. For example, "ab\ncde" with no padding gives 21 by
        /// 32.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            var lines = (content.text ?? "").Split('\n');
            var width = lines.Max(line => line.Length) * CharWidth + padding.horizontal + (content.image != null ? Imgui.LineHeight : 0);
            return new Vector2(width, Math.Max(Imgui.LineHeight, lines.Length * TextLineHeight + 4 + padding.vertical));
        }

        public static implicit operator GUIStyle(string styleName)
        {
            return GUI.skin.GetStyle(styleName);
        }

        private static RectOffset Copy(RectOffset offset)
        {
            return new RectOffset(offset.left, offset.right, offset.top, offset.bottom);
        }
    }
}
