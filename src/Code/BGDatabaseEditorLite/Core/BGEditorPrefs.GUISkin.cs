/*
 * BGGuiSkin.Light as an int constant, for comparing with an integer skin preference.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public static partial class BGEditorPrefs
    {
        /// <summary>Values of the GuiSkin preference</summary>
        public static class GUISkin
        {
            public const int Light = (int) BGGuiSkin.Light;
        }
    }
}
