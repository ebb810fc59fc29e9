using System;
using System.Text;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Builds an indented text log of an operation, to be shown to the user (warnings are colored when richText is on)</summary>
    public class BGLogger
    {
        private const string Tab = "    ";
        private const string WarningStart = "<color=#e0a000>";
        private const string WarningEnd = "</color>";
        private const string WarningPrefix = "Warning: ";

        private readonly bool richText;
        private readonly StringBuilder log = new StringBuilder();

        public BGLogger(bool richText)
        {
            this.richText = richText;
        }

        /// <summary>Indentation level of the next lines</summary>
        public int Indent { get; set; }

        public string Log => log.ToString();

        public void AppendLine(string message, params object[] parameters)
        {
            // Four spaces per level, applied per line. For example, Indent 2 prefixes 8 spaces.
            for (var i = 0; i < Indent; i++) log.Append(Tab);
            // Without parameters the message is appended as is, with no formatting.
            log.AppendLine(parameters == null || parameters.Length == 0 ? message : BGUtil.Format(message, parameters));
        }

        public void AppendWarning(string message, params object[] parameters)
        {
            var text = parameters == null || parameters.Length == 0 ? message : BGUtil.Format(message, parameters);
            // With rich text the warning is coloured. Otherwise it is prefixed with "Warning: ".
            AppendLine(richText ? WarningStart + text + WarningEnd : WarningPrefix + text);
        }

        /// <summary>A titled part of the log: the lines the action adds are indented one level more</summary>
        public void Section(string title, Action action)
        {
            AppendLine(title);
            Indent++;
            // The finally block restores the indent even when the action throws.
            try
            {
                action();
            }
            finally
            {
                Indent--;
            }
        }

        /// <summary>Adds the lines of another log</summary>
        public void Append(BGLogger other)
        {
            // Copies the lines as they stand. This log's current Indent is not added to them.
            log.Append(other.log);
        }
    }
}
