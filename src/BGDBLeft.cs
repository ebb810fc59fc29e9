namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts passed in by the caller (their table was lost): returns the text, followed by the arguments</summary>
    public static class BGDBLeft
    {
        public static class T
        {
            /// <summary>
            /// With no arguments the text is returned as is; otherwise the arguments are joined by
            /// spaces and appended with no separator, so ("a", 1, 2) gives "a1 2".
            /// </summary>
            public static string _2(string text, params object[] args) => args.Length == 0 ? text : text + string.Join(" ", args);
        }
    }
}
