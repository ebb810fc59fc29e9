/*
 * Private texts of the many-table relation field manager, either read directly as constants or
 * passed through Get.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGFieldManagerManyRelationsA
    {
        /// <summary>Texts of the many tables relation field manager</summary>
        private static class loc
        {
            /// <summary>
            /// RelatedTables holds the same words but is a separate constant, so editing one does
            /// not change the other.
            /// </summary>
            public const string RelateMeta = "Related tables";
            public const string RelateMetaDescription = "More tables can be added in the field settings";
            public const string NoMeta = "There are no tables to relate to";
            public const string RelatedTables = "Related tables";
            public const string Relations = "Tables";
            public const string Name = "Name";
            public const string Selected = "Related";
            public const string SaveSelection = "Save";
            public const string RelateMetaWarn = "At least one table must be related";
            public const string SelectedWillReset = "The values referencing the removed tables will be reset. Continue?";

            /// <summary>
            /// Returns its argument unchanged, e.g. Get(Name) is "Name"; nothing is looked up or
            /// formatted.
            /// </summary>
            public static string Get(string text) => text;
        }
    }
}
