/*
 * Fixed English texts of the calc variable value controls, plus the comma separator of text filter
 * values. Nested class constants hold placeholders for unset or empty values.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the calc variable value controls and the separator of the text filter values</summary>
    public static class Localization
    {
        public const string Separator = ", ";

        public static class BGCalcTypeCodeControlFactory
        {
            public const string Null = "Enum type is not set";
            public const string EmptyEnum = "The enum has no values";
            public const string MetaIsNull = "Table is not set";
            public const string Empty = "Not set";
            /// <summary>
            /// The empty vector texts show one zero per component, from two to four.
            /// </summary>
            public const string EmptyVector2 = "(0, 0)";
            public const string EmptyVector3 = "(0, 0, 0)";
            public const string EmptyVector4 = "(0, 0, 0, 0)";
            public const string VectorPopup = "Value";
            public const string XY = "";
            /// <summary>
            /// Ends with a space, so the type code follows it directly.
            /// </summary>
            public const string NoImplFor = "No value control for the type code ";
        }
    }
}
