// Stand-in for Unity's API: UnityEngine.UIElements.IStyle, an element's inline style holding the properties the code sets.
namespace UnityEngine.UIElements
{
    public interface IStyle
    {
        StyleColor color { get; set; }
        /// <summary>
        /// display and flexDirection are plain enums in this stub, where Unity types them
        /// StyleEnum&lt;DisplayStyle&gt; and StyleEnum&lt;FlexDirection&gt;.
        /// </summary>
        DisplayStyle display { get; set; }
        FlexDirection flexDirection { get; set; }
        StyleLength fontSize { get; set; }
        StyleLength marginLeft { get; set; }
        StyleLength marginTop { get; set; }
        StyleLength minWidth { get; set; }
        StyleLength minHeight { get; set; }
        StyleLength width { get; set; }
        StyleLength height { get; set; }
    }

    internal class InlineStyle : IStyle
    {
        public StyleColor color { get; set; }
        public DisplayStyle display { get; set; }
        public FlexDirection flexDirection { get; set; }
        public StyleLength fontSize { get; set; }
        public StyleLength marginLeft { get; set; }
        public StyleLength marginTop { get; set; }
        public StyleLength minWidth { get; set; }
        public StyleLength minHeight { get; set; }
        public StyleLength width { get; set; }
        public StyleLength height { get; set; }
    }
}
