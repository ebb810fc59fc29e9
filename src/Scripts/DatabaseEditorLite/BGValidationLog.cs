using System.Collections.Generic;
using System.Text;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Validation errors found for one object (a table, a row, a field) or for a whole group</summary>
    public class BGValidationLog
    {
        private readonly List<string> messages = new List<string>();

        public bool HasError => messages.Count > 0;

        public void Add(string message, params object[] parameters)
        {
            messages.Add(parameters == null || parameters.Length == 0 ? message : BGUtil.Format(message, parameters));
        }

        public void Clear()
        {
            messages.Clear();
        }

        /// <summary>The first maxMessages messages, one a line</summary>
        public string ToString(int maxMessages)
        {
            var result = new StringBuilder();
            for (var i = 0; i < messages.Count && i < maxMessages; i++)
            {
                if (i > 0) result.Append('\n');
                result.Append(messages[i]);
            }

            if (messages.Count > maxMessages) result.Append("\n...");
            return result.ToString();
        }

        public override string ToString()
        {
            return ToString(messages.Count);
        }
    }
}
