/*
 * Constant texts of the main database window. They cover the progress overlay, the CSV export and
 * import confirmations, and the code generation menu and its messages. Several of them are pieces
 * that only read as a sentence once joined with a job name, a generator name or settings values.
 * They are const, so callers compiled against them keep the old text until they are recompiled.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGRepoWindow
    {
        /// <summary>
        /// Overlay texts shown during a long operation. Each one ends with an ellipsis.
        /// </summary>
        public const string Overlay_Loading = "Loading...";
        public const string Overlay_Saving = "Saving...";
        public const string Overlay_EnteringPlayM = "Entering play mode...";
        public const string Overlay_EnteringEditM = "Entering edit mode...";
        public const string Overlay_BuildingA = "Building the player...";

        public const string ExportImport_Label = "CSV";
        /// <summary>
        /// Texts ending in "[" open a bracketed job name, and the pieces starting with "]" close
        /// it. For example, ExportImport_ImportK + "Main" + ExportImport_CsvConfirm reads "Import
        /// the CSV files of the job [Main]: the current data will be replaced."
        /// </summary>
        public const string ExportImport_ImportK = "Import the CSV files of the job [";
        public const string ExportImport_ImportL = "]";
        public const string ExportImport_CsvConfirm = "]: the current data will be replaced.";
        public const string ExportImport_EditTheStorageLabel = "Edit";
        public const string ExportImport_EditTheStorage = "Edit the settings of the job [";
        public const string ExportImport_EditTheStorageDot = "]";
        public const string ExportImport_Export = "Export";
        public const string ExportImport_Export4 = "Export the data with the job [";
        public const string ExportImport_Import = "Import";
        public const string ExportImport_Import6 = "Import the data with the job [";
        public const string ExportImport_DotM = "]";
        public const string ExportImport_WillBeImported = "]: the data will be transferred.";
        /// <summary>
        /// Starts with a space so it can follow a confirmation sentence directly.
        /// </summary>
        public const string ExportImport_TrueU003F = " Continue?";

        /// <summary>
        /// Header and labels of the code generation menu. The plain labels name the generators, and
        /// the "settings" labels name their settings entries.
        /// </summary>
        public const string FieldGenerator = "Generate code for:";
        public const string FieldGenerator_Label = "Code gen";
        public const string FieldGenerator_codeGenAddon = "CodeGen addon";
        public const string FieldGenerator_MonoBehaviour = "MonoBehaviour classes";
        public const string FieldGenerator_MT = "MT classes";
        public const string FieldGenerator_bolt = "Bolt";
        public const string FieldGenerator_playMaker = "PlayMaker";
        public const string FieldGenerator_flowCanvas = "FlowCanvas";
        public const string FieldGenerator_behaviour = "Behavior Designer";
        public const string FieldGenerator_codeGenAddonSettings = "CodeGen addon settings";
        public const string FieldGenerator_MonoBehaviourSettings = "MonoBehaviour classes settings";
        public const string FieldGenerator_MTSettings = "MT classes settings";
        public const string FieldGenerator_boltSettings = "Bolt settings";
        public const string FieldGenerator_behaviourSettings = "Behavior Designer settings";
        /// <summary>
        /// Shown when the database or the settings must be saved before code generation.
        /// </summary>
        public const string FieldGenerator_Repo = "Save the database before generating the code";
        public const string FieldGenerator_Settings = "Save the settings before generating the code";
        /// <summary>
        /// {0} takes the name of the generator that could not be created.
        /// </summary>
        public const string FieldGenerator_CantLoad = "Can not create the code generator {0}";
        public const string FieldGenerator_Finished = "Code generation is finished";
        /// <summary>
        /// FieldGenerator_Generator + name + FieldGenerator_Issues + message reads "Code generator
        /// X failed: message".
        /// </summary>
        public const string FieldGenerator_Generator = "Code generator ";
        public const string FieldGenerator_Issues = " failed: ";
        /// <summary>
        /// These pieces build one line: Conflict + A + Or + B + Package + package + NamingPrefix +
        /// affix + Setting. For example: "Code generation settings conflict: A and B use the same
        /// package [Game] and the same class name affix [DB]".
        /// </summary>
        public const string FieldGenerator_Conflict = "Code generation settings conflict: ";
        public const string FieldGenerator_Or = " and ";
        public const string FieldGenerator_Package = " use the same package [";
        public const string FieldGenerator_NamingPrefix = "] and the same class name affix [";
        public const string FieldGenerator_Setting = "]";
    }
}
