/*
 * Texts of the table pane, as private static methods of BGSplitPaneMeta. They cover labels, delete
 * confirmations and error messages. Cancel and OK come from BGMessages, so they follow that shared
 * text.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGSplitPaneMeta
    {
        private static string GetDefaultClassName() => "row";
        private static string GetViewsListName() => "View";
        private static string GetSystemDeletingProhibited() => "System tables can not be deleted";
        /// <summary>
        /// {0} is filled with the addon name through string.Format.
        /// </summary>
        private static string GetAddonDeletingProhibited() => "The table belongs to the addon {0} and can not be deleted";
        /// <summary>
        /// {0} takes the table name and {1} the row count. For example, ("Items", 3) gives "Are you
        /// sure you want to delete the table [Items] with 3 row(s)?".
        /// </summary>
        private static string GetConfirmMeta() => "Are you sure you want to delete the table [{0}] with {1} row(s)?";
        private static string GetUnknown() => "?";
        /// <summary>
        /// GetConfirmView and GetConfirmViewM2 are joined around a view name: "...the view [" +
        /// "Main" + "]?".
        /// </summary>
        private static string GetConfirmView() => "Are you sure you want to delete the view [";
        private static string GetConfirmViewM2() => "]?";
        private static string GetUnknownMetaExceptionPane() => "Unknown table type";
        private static string GetNewMetaTitle() => "New table";
        private static string GetNewName() => "Name";
        private static string GetTypeLabel() => "Type";
        private static string GetCancel() => BGMessages.Cancel;
        private static string GetOk() => BGMessages.Ok;
        /// <summary>
        /// {0} is filled with the error text.
        /// </summary>
        private static string GetErrorOnCreateMeta() => "Can not create the table: {0}";
    }
}
