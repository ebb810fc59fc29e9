namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the folders of the tables tree</summary>
    public static class I
    {
        public static string Tab() => "  ";
        public static string FOLDER() => "FOLDER";
    }
}
