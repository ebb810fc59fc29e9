/*
 * Fixed set of editor messages. The private constructor means only the static instances declared
 * here can exist, and callers read their text through Text(). The set covers merge-setting labels
 * with their tooltips, name prefixes with a delimiter, search and select captions, and the preload
 * failure notice.
 */
namespace BansheeGz.BGDatabase.Backstage
{
    /// <summary>Texts of the merge settings, the name lists and the start up</summary>
    public class BGMessage
    {
        /// <summary>
        /// Captions of the merge mode and its three options, in the order they are declared.
        /// </summary>
        public static readonly BGMessage MergeModeLabel = new BGMessage("Merge mode");
        public static readonly BGMessage AddMissingLabel = new BGMessage("Add missing");
        public static readonly BGMessage RemoveOrphanedLabel = new BGMessage("Remove orphaned");
        public static readonly BGMessage UpdateMatchingLabel = new BGMessage("Update matching");
        public static readonly BGMessage Merge_HelpBox = new BGMessage("The settings are used when data is merged into this database");
        public static readonly BGMessage Merge_IncludeFields_Label = new BGMessage("Include fields");
        public static readonly BGMessage Merge_IncludeFields_Tooltip = new BGMessage("Merge only the included fields");
        public static readonly BGMessage Merge_RemoveMeta_Label = new BGMessage("Remove");
        public static readonly BGMessage Merge_RemoveMeta_Tooltip = new BGMessage("Remove the orphaned rows of this table");
        public static readonly BGMessage Merge_FieldIncluded_Label = new BGMessage("Included");
        public static readonly BGMessage Merge_FieldIncluded_Tooltip = new BGMessage("The field is merged");
        public static readonly BGMessage Merge_MetaIncluded = new BGMessage("The table is merged");
        /// <summary>
        /// The prefixes end with a space and the delimiter is padded, e.g. "Table " + "Items" + " :
        /// " + "Price" reads "Table Items : Price".
        /// </summary>
        public static readonly BGMessage Prefix_Entity = new BGMessage("Table ");
        public static readonly BGMessage Prefix_Field = new BGMessage("Field ");
        public static readonly BGMessage NameDelimiter = new BGMessage(" : ");
        public static readonly BGMessage Search = new BGMessage("Search");
        public static readonly BGMessage Select = new BGMessage("Select");
        public static readonly BGMessage Deleted = new BGMessage("Deleted");
        public static readonly BGMessage PreloadingFailed = new BGMessage("The database was not preloaded");

        private readonly string text;

        /// <summary>
        /// Private, so no instance can be created outside the static fields above.
        /// </summary>
        private BGMessage(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Returns the text given at construction, without formatting.
        /// </summary>
        public string Text() => text;
    }
}
