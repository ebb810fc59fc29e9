/*
 * Parses a multi-line command script against a repository and runs it. Lines are trimmed, and a
 * blank line ends the current command. The first line of a block is split on spaces and matched to
 * a registered command, and the block's later lines go to that command as parameters. All commands
 * are parsed before any is executed, so a syntax error throws before Execute is called on any of
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	/*
	 * Allows to edit Database programmatically for some narrow scenarios.
	 */
	public static class BGCommandLine
	{
		/// <summary>
		/// Prototypes matched against input; a match returns a fresh instance via Create, so these
		/// instances are never executed themselves.
		/// </summary>
		private static readonly List<BGDatabaseCommandI> Command = new List<BGDatabaseCommandI>
		{
			new BGDatabaseCommandCreateTable(),
			new BGDatabaseCommandDropTable(),
			new BGDatabaseCommandAlterTable(),
			new BGDatabaseCommandExportDdl(),
		};

		public static void Run(string commands, Action<string> logger = null)
		{
			Run(BGRepo.I, commands, logger);
		}

		public static void Run(BGRepo repo, string commands, Action<string> logger = null)
		{
			if (commands == null) throw new Exception("Commands string cannot be null");
			if (string.IsNullOrEmpty(commands)) throw new Exception("Do not pass empty strings as command");

			Log(logger, "Parsing commands...");
			var commandsList = Parse(repo, commands);
			if (commandsList.Count == 0) throw new Exception("No commands. You should not pass empty string");

			Log(logger, commandsList.Count + " command(s) parsed, executing");

			Run(commandsList);
			Log(logger, commandsList.Count + " command(s) executed");
		}

		//--------------  METHODS
		private static List<BGDatabaseCommandI> Parse(BGRepo repo, string lines)
		{
			var result = new List<BGDatabaseCommandI>();
			BGDatabaseCommandI command = null;

			using (var stringReader = new StringReader(lines))
			{
				string line;
				// Counts only non-blank lines, so line numbers in error messages refer to the nth
				// non-empty line.
				var counter = 1;
				while ((line = stringReader.ReadLine()) != null)
				{
					if (string.IsNullOrEmpty(line.Trim()))
					{
						command = null; //reset when empty line accurs
					}
					else
					{
						line = line.Trim();

						if (command == null)
						{
							var tokens = line.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
							command = FindCommand(counter, tokens);
							command.Init(repo, counter, tokens);
							result.Add(command);
						}
						else
						{
							command.AddParameters(counter, line);
						}

						counter++;
					}
				}
			}

			if (result.Count == 0) throw new Exception("Commands could not be parsed");
			return result;
		}

		private static BGDatabaseCommandI FindCommand(int line, string[] tokens)
		{
			foreach (var command in Command)
			{
				var identifiers = command.Identifiers;
				// A command matches when its identifiers equal the leading tokens, ignoring case,
				// and the first match in list order wins. Extra tokens are left for Init. Ex:
				// identifiers [a, b] match tokens [A, b, x] but not [a] or [a, c].
				if (tokens.Length < identifiers.Length) continue;
				for (var i = 0; i < identifiers.Length; i++)
				{
					var identifier = identifiers[i];
					var token = tokens[i];

					if (!string.Equals(identifier, token, StringComparison.InvariantCultureIgnoreCase)) break;
					if (i == identifiers.Length - 1) return command.Create();
				}
			}

			throw new BGException("Syntax error: line {0}. Command '{1}' is not supported", line, string.Join(" ", tokens));
		}

		private static void Run(List<BGDatabaseCommandI> commands)
		{
			foreach (var command in commands)
			{
				command.Execute();
			}
		}

		private static void Log(Action<string> logger, string log)
		{
			logger?.Invoke(log);
		}
	}
}
