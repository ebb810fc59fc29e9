namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Text localization of the settings pane: the editor has English texts only, so a text stays as it is</summary>
    public static class BGLocalizeExtension
    {
        public static string Localize(this string text) => text;
    }
}
