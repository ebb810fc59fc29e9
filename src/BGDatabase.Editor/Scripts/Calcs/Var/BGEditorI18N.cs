/*
 * English texts of the calc variable editors, covering table, field and enum type selection and
 * their error states.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the calc variable editors</summary>
    public static class BGEditorI18N
    {
        public const string BGNotSet = "Not set";
        public const string BGMetaMissed = "Table is not found";
        public const string BGMetaNotSelected = "Table is not selected";
        public const string BGMetaChooseEntity = "Choose entity";
        public const string BGReferenceEntity_title = "Select table";
        public const string BGReferenceField_title = "Select field";
        public const string BGReferenceField_leave = "Clear";
        public const string BGVarEnumChooseEnum = "Enum type";
        public const string BGVarEnumNotSelected = "Enum type is not selected";
        /// <summary>
        /// Ends with a space so the missing type name can follow.
        /// </summary>
        public const string BGVarEnumNotSelectedBad = "Can not find the enum type ";
        /// <summary>
        /// With a type name between them, BGVarEnumBadSelection and BGVarEnumBadSelectionEnd read
        /// "Type X is not an enum".
        /// </summary>
        public const string BGVarEnumBadSelection = "Type ";
        public const string BGVarEnumBadSelectionEnd = " is not an enum";
    }
}
