/*
 * Holds the fixed texts and identifiers of the cell reference drawer and the row and template data
 * binder inspectors: labels and tooltips for choosing a table, dragging a row and picking target
 * fields, the messages shown when nothing is chosen or nothing can be bound, and short names for
 * binder changes. MetaId reuses the drawer's META constant, so the two never differ.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts and serialized names of the cell reference drawer and the row and template data binders</summary>
    public static class BGDatabaseLocalization
    {
        public const string MetaId = BGMetaReferenceDrawer.META;
        public const string CellReference = "BGCellReference";
        public const string Entity = "Entity";
        public const string Fields = "";
        public const string Separator = ",";
        public const string NotActive = "Not set";
        public const string EntityTableIsNotAllowed = "Rows of this table are not allowed";
        public const string BadType = "Cell is not set";
        public const string EmptyValue = "Value: null";
        /// <summary>
        /// Ends in a space so a value's text can follow it; a null value shows EmptyValue instead.
        /// </summary>
        public const string ValueOfType = "Value: ";
        public const string LiveUpdate = "Live update";
        public const string ChangedBinderGoTemplate = "Template change";
        public const string ChangedBinderGoTemplateLiveUpdate = "Live update change";
        public const string ChangedBinderGo = "Binder change";
        public const string ChangedBinderGoSource = "Binder source change";
        public const string ChangedBinderGoTarget = "Binder target change";
        public const string Target = "Target";
        public const string Source = "Source";
        public const string TargetFields = "Fields";
        public const string None = "None";
        /// <summary>
        /// Same text as Entity but a separate constant, so either label can change without the
        /// other.
        /// </summary>
        public const string Entities = "Entity";
        public const string EntitiesTooltip = "Entity to take the values from";
        public const string ChooseEntityTable = "Choose table";
        public const string DragEntityHere = "Drag an entity here";
        public const string DragEntityHereTooltip = "Drag a row from the database window";
        public const string YouHaveToChooseTable = "Choose a table first";
        public const string ChooseComponentFirstFields = "Choose the target component first";
        public const string EmptyIntTableFields = "Bound fields";
        public const string NoFieldsAreBinded = "No fields are bound";
        public const string NoIntsToBind = "There is nothing to bind";
        public const string NoFieldsCouldBeBindedCheckTargetComponentAndBaseTypes = "No fields can be bound: check the target component and the field types";
    }
}
