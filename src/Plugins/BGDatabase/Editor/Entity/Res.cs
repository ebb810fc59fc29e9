/*
 * Text constants for the entity inspector and relation editors, mixing plain captions, separators,
 * suffixes and format templates with numbered placeholders. Some constants are only pieces of a
 * larger text: a title opener is closed by ForPopupTitle, and suffixes begin with a space so they
 * can follow a name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the entity inspector and the relation field editors</summary>
    public static class Res
    {
        /// <summary>
        /// Being const, this takes the value of BGMessages.Ok at compile time, so a change there
        /// reaches this field only when this code is rebuilt.
        /// </summary>
        public const string Ok = BGMessages.Ok;
        public const string Dot = ".";
        public const string SlashSimple = "/";
        public const string NoValue = "No value";
        public const string NotAvailable = "N/A";
        public const string NotDefined = "Not defined";
        public const string ObsoleteSwitchOn = "";
        public const string Hide = "Hide";
        public const string IdLabel = "Id";
        public const string IdMarker = "#";
        public const string EntityReference = "Entity";
        public const string DefaultEntityLabel = "Table";
        public const string InitWithFirstLabel = "Init with first";
        public const string OpenEntityMeta = "Select table";
        public const string CheckMetaEntity = "Choose a table and an entity";
        public const string PleaseCheckSettings = "Database is not loaded, please check the settings";
        public const string ChangeMetaInPg = "The table can not be changed in play mode";
        public const string CopyIdToBuffer = "Copy";
        public const string PasteIdFromBuffer = "Paste";
        public const string NotValidValue = "The clipboard does not contain a valid id";
        public const string ReferredEntityFields = "Entity fields";
        /// <summary>
        /// Begins with a space, so appending it to a name gives, e.g., "Items (nested)".
        /// </summary>
        public const string NestedSuffix = " (nested)";
        public const string ReverseRelations = " (reverse relation)";
        public const string SaveEntity = "Save";
        public const string AutosaveEntityOption = "Autosave entity";
        public const string AutoSaveHelp = "Entity changes are saved automatically";
        public const string ConfirmSaveInPlayMode = "You are in play mode. Save the entity anyway?";
        public const string EntityChange = "Entity change";
        public const string Presentation = "";
        public const string BGMetaEntity = " <- ";
        public const string UseFieldGetValueTo = "Name field is not set";
        public const string NewEntityButton = "New";
        public const string NewEntityButtonHelp = "Create a new entity and assign it";
        /// <summary>
        /// Ends with an opening bracket that ForPopupTitle closes, e.g. "Choose entity [" + "Items"
        /// + "]".
        /// </summary>
        public const string ChooseEntityTitle = "Choose entity [";
        public const string ManageRelatedEntitiesTitle = "Related entities [";
        public const string ForPopupTitle = "]";
        public const string AllowDuplicates = "Allow duplicates";
        public const string DontAllowDuplicates = "Duplicates will be removed. Continue?";
        public const string ErrorForeignIsNull = "Related entity is not found";
        public const string SaveSettings_message = "Settings";
        /// <summary>
        /// Three placeholders: the related table, the reversed-order flag and the on-delete action,
        /// e.g. Items, True, Cascade gives "Relation to Items, reversed order ignored: True, on
        /// delete: Cascade".
        /// </summary>
        public const string EntityToStr = "Relation to {0}, reversed order ignored: {1}, on delete: {2}";
        public const string TableToStr = "Relation to {0}, allow duplicates: {1}";
        /// <summary>
        /// Its placeholders restart at {0}, so it has to be formatted on its own; joined to
        /// TableToStr before formatting, its {0} and {1} would take TableToStr's arguments.
        /// </summary>
        public const string TableToStrRelationOrderIgnored = ", reversed order ignored: {0}, on delete: {1}";
    }
}
