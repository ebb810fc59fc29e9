/*
 * English texts of the data binder inspectors, held as compile-time constants; const values are
 * copied into each assembly that reads them, so changing one needs those assemblies rebuilt.
 */
namespace BansheeGz.BGDatabase.Editor.Bindings
{
    /// <summary>Texts of the data binder inspectors</summary>
    public static class loc
    {
        public const string Binder_Source = "Source";
        public const string Binder_Resources = "Resources";
        /// <summary>
        /// Each source option (Resources, Database and Manual) has a help line beside it, and
        /// Manual also has a warning text.
        /// </summary>
        public const string Binder_Resources_Help = "Bind when the database is loaded";
        public const string Binder_Database = "Database";
        public const string Binder_Database_Help = "Bind once, with the loaded database, when the scene starts";
        public const string Binder_Manual = "Manual";
        public const string Binder_Manual_Help = "Bind only when the Bind method is called";
        public const string Binder_Manual_Warning = "The binder binds only when its Bind method is called";
        public const string Binder_IgnoreErrors = "Ignore errors";
        public const string Binder_IgnoreErrors_Help = "Do not log the binding errors";
        public const string Binder_Bind = "Bind";
        public const string Binder_ReverseBind = "Reverse bind";
        public const string Binder_Save = "Save";
        /// <summary>
        /// Ends with a colon, as a lead-in for the error text placed after it.
        /// </summary>
        public const string Binder_HasError = "The binder has an error:";
        public const string Binder_Bindings = "Bindings";
        public const string Binder_Bindings_IncludePrivate = "Include private members";
        public const string Binder_Bindings_SourceSettings = "Source settings";
        public const string Binder_Result = "Result";
        public const string Binder_NotDefined = "Not defined";
        public const string Binder_TypeSelectionProhibited = "The target type can not be selected";
        public const string UiAllTable_FieldIsNotSelected = "Field is not selected";
        /// <summary>
        /// Short labels for changes to a binder; Binder_UndoBind repeats the text of Binder_Bind
        /// but is a separate constant, so either can change on its own.
        /// </summary>
        public const string Binder_UndoEdit = "Binder change";
        public const string Binder_UndoBind = "Bind";
        public const string Binder_UndoBindingsIncludePrivate = "Include private members change";
        public const string BGDatabaseEditorTables = "Binder table change";
    }
}
