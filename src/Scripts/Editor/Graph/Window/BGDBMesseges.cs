/*
 * Collects the fixed texts of the calc graph window: its title and error notices, the JSON export
 * and import labels with a default file name and extension, the variables overlay's column headers
 * and buttons, and the messages of the add-variable form.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the calc graph window and its variables</summary>
    public static class BGDBMesseges
    {
        public const string Title = "Graph";
        public const string BGEDB_NULL_PARAM = "Graph is not set";
        public const string BGEDB_ST_DEL_CALC_MODEL = "The graph was deleted or changed, please reopen the window";
        public const string Overlay = "Variables";
        public const string Expand = "";
        public const string Json = "JSON";
        public const string ExportJson = "Export to JSON";
        public const string ImportJson = "Import from JSON";
        public const string ExportToJson = "Export";
        public const string ExportOverlayTooltip = "Export the graph to a JSON file";
        public const string GraphFileName = "graph";
        public const string JsonExtension = "json";
        public const string Name = "Name";
        public const string Type = "Type";
        public const string Value = "Value";
        public const string PlsDelete = "Delete";
        public const string Delete = "";
        public const string Add = "Add";
        public const string AddVariable = "Add variable";
        public const string CalcVarName = "Name";
        public const string CalcVarType = "Type";
        public const string CalcVarNameEmpty = "Name is not set";
        /// <summary>
        /// The trailing space here and the leading space of Exist leave room for a name between
        /// them, e.g. "Variable speed already exists".
        /// </summary>
        public const string CalcVarNameExist = "Variable ";
        public const string Exist = " already exists";
    }
}
