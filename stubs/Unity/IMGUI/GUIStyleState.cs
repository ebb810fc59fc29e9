// Stand-in for Unity's API: UnityEngine.GUIStyleState, a style's background and text colour for one state.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background { get; set; }

        public Color textColor { get; set; }

        internal GUIStyleState Copy()
        {
            return new GUIStyleState { background = background, textColor = textColor };
        }
    }
}
