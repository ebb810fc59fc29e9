// Stand-in for Unity's API: UnityEngine.GUISkin, a set of plain styles; GetStyle hands out one named style per name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : ScriptableObject
    {
        private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle label { get; set; } = new GUIStyle();

        public GUIStyle button { get; set; } = new GUIStyle();

        public GUIStyle box { get; set; } = new GUIStyle();

        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();

        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();

        public GUIStyle horizontalScrollbarLeftButton { get; set; } = new GUIStyle();

        public GUIStyle horizontalScrollbarRightButton { get; set; } = new GUIStyle();

        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();

        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();

        public GUIStyle verticalScrollbarUpButton { get; set; } = new GUIStyle();

        public GUIStyle verticalScrollbarDownButton { get; set; } = new GUIStyle();

        public GUISettings settings { get; } = new GUISettings();

        /// <summary>
        /// Unlike Unity, "button" does not return the button property; any unknown name gets a new
        /// blank style, kept per name.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!styles.TryGetValue(styleName ?? "", out style))
            {
                style = new GUIStyle();
                styles[styleName ?? ""] = style;
            }
            return style;
        }
    }
}
