namespace BansheeGz.BGDatabase
{
    /// <summary>Rich text settings: the text color (#RRGGBB) that suits the current editor skin</summary>
    public static class BGRichText
    {
        public static string DefaultColor { get; set; }
    }
}
