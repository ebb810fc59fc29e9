/*
 * Parses and applies a command that changes the fields of an existing table. Init takes the table
 * name from the command line. Each parameter line then goes through AddParameters, which puts it
 * on a delete list or an add list of field prototypes. Execute applies both lists to the
 * repository, deleting before adding. Parse and lookup errors are thrown as BGException with the
 * offending line.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGDatabaseCommandAlterTable : BGDatabaseCommandA
    {
        private string tableName;

        private readonly List<string> fieldsToDelete = new List<string>();
        private readonly List<BGDatabaseCommandCreateTable.FieldProto> fieldsToAdd = new List<BGDatabaseCommandCreateTable.FieldProto>();

        public override string[] Identifiers
        {
            get
            {
                return new[] { CommandStrings.Instance.AlterTableIdentifier(), CommandStrings.Instance.AlterTableAlternativeIdentifier() };
            }
        }

        public override int Stages
        {
            get { return 1; }
        }

        public override void Init(BGRepo repo, int line, string[] tokens)
        {
            base.Init(repo, line, tokens);
            // The table name is the third token, so a line with fewer than three tokens has no
            // name.
            if (tokens.Length < 3)
            {
                throw new BGException(CommandStrings.Instance.AlterTableMissingTableName(), Name, line);
            }

            tableName = tokens[2];
        }

        public override void AddParameters(int line, string command)
        {
            // Empty entries are dropped, so repeated spaces are harmless: "add  hp   int" still
            // gives three tokens.
            var tokens = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0)
            {
                throw new BGException(CommandStrings.Instance.AlterTableEmptyParameters(), line);
            }

            var isDelete = false;
            // Only the action word is lowered; the field name and type keep their case.
            var action = tokens[0].ToLower();
            if (action != CommandStrings.Instance.AlterTableAddAction())
            {
                if (action == CommandStrings.Instance.AlterTableDeleteAction())
                {
                    isDelete = true;
                }
                else
                {
                    throw new BGException(CommandStrings.Instance.AlterTableUnknownAction(), tokens[0], line);
                }
            }

            if (tokens.Length < 2)
            {
                throw new BGException(CommandStrings.Instance.AlterTableMissingFieldName(), line);
            }

            if (isDelete)
            {
                fieldsToDelete.Add(tokens[1]);
                return;
            }

            if (tokens.Length < 3)
            {
                throw new BGException(CommandStrings.Instance.AlterTableMissingFieldType(), line);
            }

            // Exactly three tokens means a field with a name and a type but no extra arguments.
            if (tokens.Length == 3)
            {
                fieldsToAdd.Add(new BGDatabaseCommandCreateTable.FieldProto(line, tokens[1], tokens[2]));
                return;
            }

            // For example, "add hp int 5 7" has five tokens, so the two extra arguments "5" and
            // "7" are copied starting at index 3.
            var extraCount = tokens.Length - 3;
            var extraArguments = new string[extraCount];
            Array.Copy(tokens, 3, extraArguments, 0, extraCount);
            fieldsToAdd.Add(new BGDatabaseCommandCreateTable.FieldProto(line, tokens[1], tokens[2], extraArguments));
        }

        public override void Execute()
        {
            // The table's existence is checked only here, at execution, not while parameters are
            // parsed.
            if (!repo.HasMeta(tableName))
            {
                throw new BGException(CommandStrings.Instance.AlterTableTableNotFound(), tableName, line);
            }

            var meta = repo.GetMeta(tableName);
            // Names the table lacks are skipped, so deleting an unknown field raises no error.
            foreach (var fieldName in fieldsToDelete)
            {
                if (meta.HasField(fieldName))
                {
                    ((BGObject)meta.GetField(fieldName, true)).Delete();
                }
            }

            foreach (var fieldProto in fieldsToAdd)
            {
                BGDatabaseCommandCreateTable.CreateField(fieldProto, meta);
            }
        }

        /// <summary>
        /// Returns a fresh instance with empty lists and no table name, so parsed state is not
        /// shared between commands.
        /// </summary>
        public override BGDatabaseCommandI Create()
        {
            return new BGDatabaseCommandAlterTable();
        }
    }
}
