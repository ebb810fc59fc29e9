// Stand-in for Unity's API: UnityEngine.GUIContent, the text, image and tooltip of a control.
namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent()
        {
        }

        public GUIContent(string text) : this(text, null, "")
        {
        }

        public GUIContent(string text, string tooltip) : this(text, null, tooltip)
        {
        }

        public GUIContent(string text, Texture image) : this(text, image, "")
        {
        }

        public GUIContent(string text, Texture image, string tooltip)
        {
            this.text = text;
            this.image = image;
            this.tooltip = tooltip;
        }

        public GUIContent(Texture image) : this("", image, "")
        {
        }

        public GUIContent(Texture image, string tooltip) : this("", image, tooltip)
        {
        }

        public GUIContent(GUIContent source) : this(source.text, source.image, source.tooltip)
        {
        }

        /// <summary>
        /// A fresh instance is made on each call, unlike Unity, where none is one shared object.
        /// </summary>
        public static GUIContent none
        {
            get { return new GUIContent(""); }
        }

        public string text { get; set; } = "";

        public Texture image { get; set; }

        public string tooltip { get; set; } = "";
    }
}
