// Stand-in for Unity's API: UnityEngine.GUISettings, a skin's general settings.
namespace UnityEngine
{
    public class GUISettings
    {
        public Color cursorColor { get; set; } = Color.black;
    }
}
