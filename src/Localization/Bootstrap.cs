/*
 * Fixed English texts of the new field window, held as compile-time constants. Some are fragments
 * that only form a sentence once a value is placed between or after them.
 */
namespace BansheeGz.BGDatabase.Localization.Editor
{
    /// <summary>Texts of the new field window</summary>
    public static class Bootstrap
    {
        public const string Empty = "";
        public const string FieldManagerTitle = "New field";
        public const string FieldManagerBuildForPrefix = "Table";
        public const string FieldManagerBuildForText = "Add a field to the table";
        public const string FieldManagerSelectMeta = "Select table";
        public const string FieldManagerMetaList = "Tables";
        public const string NameLabelText = "Name";
        public const string FieldManagerTypeText = "Type";
        public const string NoFieldType = "Type is not selected";
        public const string FilterLabelText = "Filter";
        public const string FilterLabelTip = "Filter field types by name";
        public const string FilterClearText = "Clear";
        public const string FieldManagerValuesPrefix = "Field settings";
        /// <summary>
        /// Ends in a space so a mode word can follow directly: with UsePopupWin it reads "Open as
        /// popup", with UsePopupReal "Open as window".
        /// </summary>
        public const string UsePopupPrefix = "Open as ";
        public const string UsePopupWin = "popup";
        public const string UsePopupReal = "window";
        public const string UsePopupTip = "Switch between a popup and a window";
        /// <summary>
        /// Paired with NameExistsSuffix around a field name: the name "speed" gives "Field speed
        /// already exists".
        /// </summary>
        public const string NameExistsPrefix = "Field ";
        public const string NameExistsSuffix = " already exists";
        public const string NoCurrentFieldType = "Select a field type";
        public const string CreateText = "Create";
        public const string CreateCloseText = "Create and close";
        public const string WrongMessPrefix = "Fields can not be added to this table type: ";
        /// <summary>
        /// Composite format string with two placeholders, {0} and {1}, filled in argument order by
        /// the formatter.
        /// </summary>
        public const string FieldNotUnique = "Field type name {0} is not unique ({1})";
    }
}
