/*
 * Texts of the batch update window and the data protection controls. They are const, so their
 * values are copied into each calling assembly at compile time; a change takes effect only after
 * those callers are recompiled.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the batch update window and the data protection controls</summary>
    public static class BGDBLoc
    {
        public const string BatchUpdateWindowTitle = "Batch update";
        public const string BatchUpdateWindowHeader = "Set the same value of one field for many rows";
        public const string BatchUpdateWindowNotSelected = "Select a table in the database window";
        public const string BatchUpdateWindowNoMeta = "The table is not found";
        public const string BatchUpdateTable = "Table";
        public const string BatchUpdateFieldLabel = "Field";
        public const string BatchUpdateSelectField = "Select field";
        public const string FieldList = "Fields";
        public const string FieldValue = "Value";
        public const string BatchUpdateValueNotSelected = "Field is not selected";
        /// <summary>
        /// The four button texts end with "(". BatchUpdateAll2 supplies the ")", so for example
        /// "Update all (" + "12" + ")" reads "Update all (12)".
        /// </summary>
        public const string BatchUpdateAll = "Update all (";
        public const string BatchUpdateFiltered = "Update filtered (";
        public const string BatchUpdateVisible = "Update visible (";
        public const string BatchUpdateSelection = "Update selected (";
        public const string BatchUpdateAll2 = ")";
        /// <summary>
        /// The warning starts end with a space and BatchUpdateAllWarning2 begins with one. For
        /// example, "Are you sure you want to update all " + "5" + " row(s)?" reads correctly.
        /// </summary>
        public const string BatchUpdateAllWarning1 = "Are you sure you want to update all ";
        /// <summary>
        /// BatchUpdateFilteredWarning1 and BatchUpdateVisibleWarning1 have the same text but are
        /// separate constants, so they can be changed apart.
        /// </summary>
        public const string BatchUpdateFilteredWarning1 = "Are you sure you want to update ";
        public const string BatchUpdateVisibleWarning1 = "Are you sure you want to update ";
        public const string BatchUpdateAllWarning2 = " row(s)?";
        public const string BatchUpdateEffect = "Updated";
        public const string ProtectionFlags = "";
        /// <summary>
        /// Tooltips of the protection flag controls: the general flags, protection from adding,
        /// protection from removing, and clearing the flags.
        /// </summary>
        public const string ProtectionFlagsTooltip = "Data protection flags";
        public const string ProtectionFlagsAddTooltip = "Protect the row from being added";
        public const string ProtectionFlagsRemoveTooltip = "Protect the row from being removed";
        public const string ProtectionFlagsClearTooltip = "Clear the protection flags";
    }
}
