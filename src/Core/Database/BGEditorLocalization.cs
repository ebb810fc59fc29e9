/*
 * Fixed English texts of the text filter and the sort rows window. Each text is a static readonly
 * instance of this class, read through Localized.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the text filter and the sort rows window</summary>
    public class BGEditorLocalization
    {
        /// <summary>
        /// Static readonly fields are set in order when the class is first used and cannot be
        /// replaced later.
        /// </summary>
        public static readonly BGEditorLocalization FilterFilterLabel = new BGEditorLocalization("Filter");
        public static readonly BGEditorLocalization FilterFilterLabelDetailed = new BGEditorLocalization("Show the rows whose names or values contain the text");
        public static readonly BGEditorLocalization FilterClearLabelTooltip = new BGEditorLocalization("Clear the filter");
        public static readonly BGEditorLocalization FilterNoCaseLabelTooltip = new BGEditorLocalization("Search the row names only");
        /// <summary>
        /// The tooltip names and texts differ, so go by the text of each.
        /// </summary>
        public static readonly BGEditorLocalization FilterId1LabelTooltip = new BGEditorLocalization("Search the row ids too");
        public static readonly BGEditorLocalization FilterId2LabelTooltip = new BGEditorLocalization("Match the letter case");
        public static readonly BGEditorLocalization FilterSortRowsWindowTitle = new BGEditorLocalization("Sort rows");
        public static readonly BGEditorLocalization FilterSortRowsTooltip = new BGEditorLocalization("Sort the rows of the table shown in the database window by one or more fields");
        public static readonly BGEditorLocalization ConditionalFilterNoColumns = new BGEditorLocalization("The table is not found");
        public static readonly BGEditorLocalization FilterSortRowsWindowTable = new BGEditorLocalization("Table: ");
        public static readonly BGEditorLocalization ShowEntityFindFieldBtn = new BGEditorLocalization("Add field");
        public static readonly BGEditorLocalization FilterSortRowsWindowBtn = new BGEditorLocalization("Sort");
        public static readonly BGEditorLocalization FilterSortRowsWindowFields = new BGEditorLocalization("Sort by");
        public static readonly BGEditorLocalization FilterSortRowsWindowMessage = new BGEditorLocalization("Add the fields to sort by");

        private readonly string text;

        /// <summary>
        /// Private, so the static fields are the only instances.
        /// </summary>
        private BGEditorLocalization(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Returns the text as given to the constructor, with no lookup.
        /// </summary>
        public string Localized() => text;
    }
}
