/*
 * Fixed English texts of the table list settings and the table conversion tools, grouped in two
 * nested classes of static methods.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the table list settings and the table conversion tools</summary>
    public static class BGStr
    {
        public static class L
        {
            public static string Apply() => "Apply";
            /// <summary>
            /// Shown when a required value is left empty.
            /// </summary>
            public static string EmptyValueNotAllowed() => "The value can not be empty";
            public static string ProblemUnknownType() => "Unknown node type";
        }

        public static class LE_
        {
            /// <summary>
            /// Both load texts report the database state.
            /// </summary>
            public static string DataNotLoaded() => "The database is not loaded";
            public static string DataNeedsToBeLoaded() => "The database needs to be loaded";
            public static string OnlyTables() => "Tables";
            public static string Tree() => "Tree";
            public static string Json() => "JSON";
            public static string Settings() => "Settings";
            public static string SyncSettings() => "Sync settings";
            public static string TableName() => "Table: ";
            public static string ClassName() => "Class: ";
            public static string HideField() => "Hidden";
            public static string HideState() => "";
            public static string PasteSettingsJsonAndClickApply() => "Paste the settings JSON and click Apply";
            /// <summary>
            /// Format string: {0} takes the table id.
            /// </summary>
            public static string CantFindMetaById() => "Can not find a table with id {0}";
            /// <summary>
            /// Ends with a space, so the field name follows.
            /// </summary>
            public static string UnableToConvert() => "Unable to convert the field ";
            public static string MetaRemoveNames() => "Clear row names";
            /// <summary>
            /// Ends with a space for the count; Entities finishes the question.
            /// </summary>
            public static string MetaRemoveNamesConfirm() => "Are you sure you want to clear the names of ";
            public static string Entities() => " row(s)?";
            /// <summary>
            /// Format string: {0} takes the count of cleared rows.
            /// </summary>
            public static string MetaRemoveNamesDone() => "Names of {0} row(s) are cleared";
        }
    }
}
