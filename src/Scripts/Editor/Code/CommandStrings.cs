/*
 * Supplies the keywords and error texts of the alter table command through one shared instance,
 * each as a method returning a fixed string. The error texts are composite format strings: the
 * slot after "line" takes the line number, and in two-slot texts the first slot takes a command,
 * action or table name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Keywords and texts of the alter table command</summary>
    public class CommandStrings
    {
        /// <summary>
        /// The members are instance methods, so they are reached through this single instance.
        /// </summary>
        public static readonly CommandStrings Instance = new CommandStrings();

        public string AlterTableIdentifier() => "alter";
        public string AlterTableAlternativeIdentifier() => "table";
        public string AlterTableAddAction() => "add";
        public string AlterTableDeleteAction() => "delete";
        public string AlterTableMissingTableName() => "Command {0} needs a table name, line {1}";
        public string AlterTableEmptyParameters() => "Empty parameters, line {0}";
        public string AlterTableUnknownAction() => "Unknown action {0} (add or delete are supported), line {1}";
        public string AlterTableMissingFieldName() => "Field name is missing, line {0}";
        public string AlterTableMissingFieldType() => "Field type is missing, line {0}";
        public string AlterTableTableNotFound() => "Table {0} is not found, line {1}";
    }
}
