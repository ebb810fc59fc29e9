/*
 * Fixed English texts of the reference editors and the icon labels, plus button widths in pixels.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public static partial class BGEditorUtility
    {
        public const string NOT_SET = "Not set";
        public const string REF_ENTITIES = " entities";
        public const string CANT_USE_ENTITY_REF = "Entity references can not be edited while entering play mode";
        public const string CREATE_ERROR_REF_NOT_SPECIFIED = "Table is not specified";
        /// <summary>
        /// Ends with a space before the id; REF_NOT_FOUND_RECOVERY starts with one and ends the
        /// sentence.
        /// </summary>
        public const string CREATE_ERROR_REF_NOT_FOUND = "Table with id ";
        public const string REF_NOT_FOUND_RECOVERY = " is not found, please choose another table";
        public const string MetaIcon = "Tables";
        public const string ViewIcon = "VIEW";

        /// <summary>Widths of buttons</summary>
        public static class Btn
        {
            /// <summary>
            /// Each width's name gives its value.
            /// </summary>
            public const int Width79 = 79;
            public const int Width80 = 80;
            public const int Width110 = 110;
        }
    }
}
