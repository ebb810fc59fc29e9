/*
 * Names, tooltips, ids and messages of the rows table service columns. Header labels are single
 * characters, the ids are opaque fixed strings, and the delete confirmation is split into pieces
 * that surround a row name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Names, ids and texts of the service columns of the rows table</summary>
    public static class Warnings
    {
        /// <summary>
        /// Single-character header labels of the service columns.
        /// </summary>
        public const string add = "+";
        public const string valid = "v";
        public const string edit = "e";
        public const string index = "#";
        public const string paint = "x";
        public const string paintDone = "/";
        public const string deltaCheckBox = "d";

        /// <summary>
        /// Opaque fixed identifiers of the service columns; extraColumnId is also
        /// BGEntitiesServiceColumn.Id.
        /// </summary>
        public const string extraColumnId = "IhnQCaErUcex0v9uHtfKVw";
        public const string deleteColumnId = "Vzpw4VXPXseOebMv5jcgDA";
        public const string validColumnId = "LoR1kq4dUtyJGTT638OjNg";
        public const string indexColumnId = "4AMLWM2IVcGAKtbcsoR0Tw";
        public const string addColumnId = "kKGJau9bUWGlaZysumqI5w";
        public const string editColumnId = "zMa0GmbLW4mZJlOZXX9nhA";
        public const string rowEditColumnId = "lOmcGZ7yWkqyoy37k6rdnA";

        public const string sp = "";
        public const string edit2 = "...";
        public const string addTip = "Select rows";
        public const string validVisibilityTip = "Row validation";
        public const string editTip = "Open the row in a popup editor";
        public const string indexTip = "Row index";
        public const string deleteTip = "Delete the row";
        public const string paintEnabledTip = "Delete the row (data protection)";
        public const string paintDoneTip = "Edit the row protection";
        /// <summary>
        /// The confirmation pieces fit as: this text, " [", the row name, "]", then "?".
        /// </summary>
        public const string deleteConfirm = "Are you sure you want to delete the row";
        public const string deleteConfirmName = " [";
        public const string deleteConfirmNameEnd = "]";
        public const string deleteConfirmEnd = "?";
        public const string columnCannotBeNull = "Column can not be null";
        /// <summary>
        /// Format string: {0} takes the field type and {1} the field name.
        /// </summary>
        public const string columnIgnored = "Field type {0} is not supported by the editor, field {1} is not shown";
        /// <summary>
        /// Shown when a paste targets a system field.
        /// </summary>
        public const string error0 = "System fields can not be pasted";
        public const string error1 = "Incompatible column";
    }
}
