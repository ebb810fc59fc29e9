/*
 * Fixed English texts for the rows selection toolbar and its selection popup: labels, tooltips,
 * confirmation questions and error messages. Several constants are fragments, as their leading or
 * trailing spaces, commas and parentheses show, meant to be joined with row counts and with each
 * other.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the rows selection toolbar</summary>
    public static class BGRepoI18n
    {
        public const string empty = "";
        /// <summary>
        /// Same words as EntitySelection_Info_Overall, but with no trailing space.
        /// </summary>
        public const string selected = "Selected:";
        public const string selected_t = "Number of selected rows";
        public const string up_t = "Move the selected rows up";
        public const string down_t = "Move the selected rows down";
        public const string duplicate_t = "Duplicate the selected rows";
        public const string delete_t = "Delete the selected rows";
        public const string deselect_t = "Deselect all rows";
        public const string deselect_all = "Deselect";
        public const string t_Popup_SelectionHandling = "Selection";
        public const string EntitySelection_Info_Overall = "Selected: ";
        /// <summary>
        /// Starts with a comma and ends with a colon and space, so it reads after one number and
        /// before the next.
        /// </summary>
        public const string total = ", not selected: ";
        public const string not_filtered = ", displayed: ";
        public const string EntitySelection_tab_display = "Add";
        public const string EntitySelection_tab_others = "Remove";
        /// <summary>
        /// Ends with an open parenthesis; the texts of over and from_selection each start with the
        /// closing one.
        /// </summary>
        public const string EntitySelection_Select_displayed = "All (";
        public const string EntitySelection_Select_displayed_all = "Displayed on the page (";
        public const string EntitySelection_Select_displayed_by_text = "Filtered by text (";
        /// <summary>
        /// Same text as EntitySelection_Select_displayed; only the tab it is shown on differs by
        /// name.
        /// </summary>
        public const string EntitySelection_Remove_Displayed_by_selection = "All (";
        public const string EntitySelection_RemoveSelection_Displayed_by_filter = "Displayed on the page (";
        public const string EntitySelection_RemoveSelection_Displayed_by_text = "Filtered by text (";
        public const string over = "), add ";
        public const string from_selection = "), remove ";
        public const string Entities_to_selection = " row(s)";
        public const string units = " row(s)?";
        /// <summary>
        /// Ends with a space for the count; units then closes the question with a question mark.
        /// </summary>
        public const string Entities_delete_ask = "Are you sure you want to delete ";
        public const string Entities_duplicate_ask = "Are you sure you want to duplicate ";
        public const string Error_EntitySelection_NothingToDelete = "No rows are selected";
        /// <summary>
        /// Same text as Error_EntitySelection_NothingToDelete.
        /// </summary>
        public const string Error_EntitySelection_NothingToDuplicate = "No rows are selected";
        public const string Error_EntitySelection_RepoClosed = "The database window is closed";
        public const string Error_EntitySelection_tabbedView = "The database window has no tabs";
        public const string Error_EntitySelection_TabDatabase = "The database tab is not active";
        public const string Error_EntitySelection_NotShowingEntitiesTable = "The rows table is not shown";
        public const string Error_EntitySelection_NoSelectionOnEntitiesTable = "The rows table has no selection";
    }
}
