namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Names used to find the game's runtime types</summary>
    public static class BGNames
    {
        public const string GameAssemblyPrefix = "Assembly-CSharp";
        public const string RuntimeSuffixDot = "BansheeGz/BGDatabase/";
    }
}
