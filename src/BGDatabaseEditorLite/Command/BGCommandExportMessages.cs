/*
 * Keywords and error templates of the drop table and export DDL commands.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Keywords and texts of the drop table and export DDL commands</summary>
    public static class BGCommandExportMessages
    {
        public static string InfoAboutBGCL() => "The commands change the database: make a backup first";
        public static string DropTableCmd() => "drop";
        public static string DropTableCmd1() => "table";
        /// <summary>
        /// Format string: {0} takes the command and {1} the line number.
        /// </summary>
        public static string DropTableCmdWrongAmount() => "Command {0} needs a table name, line {1}";
        public static string ExportDDLCmd() => "export";
        public static string ExportDDLCmd1() => "ddl";
        public static string ExportDDLCmdWrongAmount() => "Command {0} needs a file path, line {1}";
        /// <summary>
        /// Three placeholders: the unknown part, the command, then the line number.
        /// </summary>
        public static string ExportDDLCmdWrongProperty() => "Unknown part {0} of command {1}, line {2}";
        public static string ExportPartEntities() => "entities";
        /// <summary>
        /// Same word as ExportDDLCmd1.
        /// </summary>
        public static string ExportPartDdl() => "ddl";
    }
}
