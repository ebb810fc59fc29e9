/*
 * Command that writes a text description of the database tables to a file. Init reads the output
 * path from the third token and any part switches after it. Execute builds the text in a
 * StringBuilder and overwrites the file at that path. Each table adds a line formatted from the
 * CreateTable message with its name, followed by a blank line.
 */
using System;
using System.Text;
using BansheeGz.BGDatabase.Ddl;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGDatabaseCommandExportDdl : BGDatabaseCommandA
    {
        private string path;
        private bool entities;
        private bool ddl;

        public override string[] Identifiers => new[] { BGCommandExportMessages.ExportDDLCmd(), BGCommandExportMessages.ExportDDLCmd1() };

        public override int Stages => 1;

        /// <summary>
        /// Set once any part switch is given; Execute then writes the table lines only if the ddl
        /// switch was among them.
        /// </summary>
        private bool defaultMode;

        public override void Init(BGRepo repo, int line, string[] tokens)
        {
            base.Init(repo, line, tokens);
            if (tokens.Length < 3) throw new BGException(BGCommandExportMessages.ExportDDLCmdWrongAmount(), Name, line);
            path = tokens[2];
            if (tokens.Length == 3) return;
            for (var i = 3; i < tokens.Length; i++)
            {
                // Switches are lowercased before comparison, and a token matching neither part
                // name aborts Init with an exception naming that token.
                var part = tokens[i].ToLower();
                if (part == BGCommandExportMessages.ExportPartEntities())
                {
                    entities = true;
                    defaultMode = true;
                }
                else if (part == BGCommandExportMessages.ExportPartDdl())
                {
                    ddl = true;
                    defaultMode = true;
                }
                else
                    throw new BGException(BGCommandExportMessages.ExportDDLCmdWrongProperty(), tokens[i], Name, line);
            }
        }

        public override void Execute()
        {
            var sb = new StringBuilder();
            // With no switches defaultMode is false, so the structure is written; with only the
            // entities switch the condition fails and an empty file is written.
            if (!defaultMode || defaultMode && ddl) GenerateDbStructure(sb);
            System.IO.File.WriteAllText(path, sb.ToString());
        }


        private static void GenerateDbStructure(StringBuilder sb)
        {
            BGRepo.I.ForEachMeta(meta =>
            {
                var tableName = meta.Name;
                Print(sb, BGDdlGeneratorMessages.CreateTable(), tableName);

                meta.ForEachField(field =>
                {
                });
                sb.AppendLine();
            });
        }

        private static void Print(StringBuilder sb, string message, params object[] parameters)
        {
            sb.AppendLine(BGUtil.Format(message, parameters));
        }

        public override BGDatabaseCommandI Create()
        {
            return new BGDatabaseCommandExportDdl();
        }
    }
}
