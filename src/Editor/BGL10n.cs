/*
 * Texts of the field managers. Get returns its key unchanged and never uses T, so a key constant
 * is the English text itself.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the field managers, by key (English only: a key is its text)</summary>
    public static class BGL10n
    {
        public static string Get<T>(string key) => key;

        public static class Keys
        {
            /// <summary>
            /// Placeholders {0} to {2} take the center and {3} to {5} the extents. For example,
            /// string.Format with 1, 2, 3, 0.5, 0.5, 0.5 gives "Center (1, 2, 3), extents (0.5,
            /// 0.5, 0.5)".
            /// </summary>
            public const string c2001 = "Center ({0}, {1}, {2}), extents ({3}, {4}, {5})";
            public const string c2002 = "Bounds";
            public const string c2301 = "Color settings";
            public const string c2302 = "Hide eyedropper";
            public const string c2303 = "Hide alpha";
            public const string c2304 = "HDR";
            public const string c2501 = "Origin ({0}, {1}, {2}), direction ({3}, {4}, {5})";
            public const string c2502 = "Origin";
            public const string c2503 = "Direction";
            /// <summary>
            /// Four placeholders fill the parentheses in order.
            /// </summary>
            public const string c2601 = "({0}, {1}, {2}, {3})";
            public const string c2602 = "Rect";
            public const string incompatibleWo34 = "Animation curve fields are not compatible with Unity versions before 2017";
        }
    }
}
