/*
 * Texts of the merge settings editor and the validators. Common holds shared words, indents and
 * messages, and BGMergeSettingsEntityEditor holds the labels, tooltips and report lines of the
 * merge settings. Everything is const except ReportLine3, which builds its text from an argument.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the merge settings editor and the validators</summary>
    public static class Errors
    {
        public static class Common
        {
            public const string OK = "OK";
            public const string No = "no";
            public const string Error = "Error: ";
            public const string Colon = ":";
            /// <summary>
            /// IndentSmall is two spaces and IndentBig is eight.
            /// </summary>
            public const string IndentSmall = "  ";
            public const string IndentBig = "        ";
            public const string ExpandAll = "Expand all";
            public const string CollapseAll = "Collapse all";
            public const string DifferentDatabase = "Differs from the database";
            public const string DifferentField = "Differs from the table";
            /// <summary>
            /// {0} takes the field name, and {1} and {2} fill the two row details in the
            /// parentheses.
            /// </summary>
            public const string RequiredField = "Field {0} is required, but the asset is not set or can not be loaded (row {1}, {2})";
        }

        public static class BGMergeSettingsEntityEditor
        {
            /// <summary>
            /// Labels of the default settings, which apply to all tables: add missing rows, remove
            /// orphaned rows, update matching rows.
            /// </summary>
            public const string DefaultUi = "Default settings";
            public const string DefaultValues = "Default values for all tables";
            public const string DefaultAdd = "Add missing";
            public const string DefaultRemove = "Remove orphaned";
            public const string DefaultUpdate = "Update matching";
            public const string AutoLoadLabel = "Mode";
            public const string ControllerLabel = "Controller";
            /// <summary>
            /// The controller is entered as a class's full name, not picked from a list.
            /// </summary>
            public const string ControllerTooltip = "Full name of a class that implements one or more merge receiver interfaces";
            public const string Validate = "Validate controller";
            /// <summary>
            /// Inner and item labels, each followed by its tooltip; the item tooltips apply to one
            /// table or one field.
            /// </summary>
            public const string InnerAdd = "Add";
            public const string InnerAddTooltip = "Add missing rows";
            public const string InnerRemove = "Remove";
            public const string InnerRemoveTooltip = "Remove orphaned rows";
            public const string InnerUpdate = "Update";
            public const string InnerUpdateTooltip = "Update matching rows";
            public const string ItemAdd = "Add";
            public const string ItemAddTooltip = "Add missing rows of this table";
            public const string ItemRemove = "Remove";
            public const string ItemRemoveTooltip = "Remove orphaned rows of this table";
            public const string ItemUpdateField = "Update";
            public const string ItemUpdateFieldTooltip = "Update this field of the matching rows";
            public const string ItemLimitFields = "Limit fields";
            public const string ItemLimitFieldsTooltip = "Update only the chosen fields";
            /// <summary>
            /// Report lines of the controller check.
            /// </summary>
            public const string ReportLine2 = "Controller is not set";
            public const string ReportLine4 = "Controller is found";
            /// <summary>
            /// Starts with ". ", so it ends the previous sentence before listing interfaces.
            /// </summary>
            public const string ReportItemProvides = ". Implements ";
            public const string ReportEntityVersion = "Entity version controller: ";
            public const string ReportEntityVersionSettings = "settings are not valid";
            /// <summary>
            /// Has no leading space, so the count placed before it needs its own separator.
            /// </summary>
            public const string ReportFound = "provider(s) found";

            /// <summary>
            /// Concatenation turns a null controllerType into an empty string, giving "Controller
            /// is not found" with two spaces. "Game.Merge" gives "Controller Game.Merge is not
            /// found".
            /// </summary>
            public static string ReportLine3(string controllerType) => "Controller " + controllerType + " is not found";
        }
    }
}
