/*
 * Command that deletes one table from the repo by name; Init takes the name from the third command
 * token and Execute removes that table.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGDatabaseCommandDropTable : BGDatabaseCommandA
    {
        private string tableName;

        public override string[] Identifiers => new[] { BGCommandExportMessages.DropTableCmd(), BGCommandExportMessages.DropTableCmd1() };

        public override int Stages => 1;

        public override void Init(BGRepo repo, int line, string[] tokens)
        {
            base.Init(repo, line, tokens);
            // Fewer than three tokens means no table name was given, so Init fails with the
            // command name and line.
            if (tokens.Length<3) throw new BGException(BGCommandExportMessages.DropTableCmdWrongAmount(), Name, line);
            tableName = tokens[2];
        }

        public override void Execute()
        {
            // An unknown name yields null here, so the drop quietly does nothing.
            repo.GetMeta(tableName)?.Delete();
        }

        public override BGDatabaseCommandI Create()
        {
            return new BGDatabaseCommandDropTable();
        }
    }
}
