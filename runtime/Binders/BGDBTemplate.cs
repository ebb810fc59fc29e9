/*
 * Builds a text from a template. A regex finds each brace-delimited placeholder, and each one is
 * replaced with the text of the cell it names. Resolve splits a placeholder into table, field and
 * row, finds the row by id first and by name second, and reports a failure through its out error.
 * ValueToBind drops those errors and inserts empty text for a failed placeholder. SourceError runs
 * the same resolution and returns the first error in template order.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binding of a text built from a template: each {table.field.row} is replaced with the cell value (row: its id or name)</summary>
    [Serializable]
    public class BGDBTemplate : BGDBA
    {
        /// <summary>
        /// Captures the text between one pair of braces without nesting, so in {a{b.c.d}} only
        /// {b.c.d} is treated as a placeholder.
        /// </summary>
        private static readonly Regex Placeholder = new Regex(@"\{([^{}]*)\}");

        [SerializeField] private string template;

        public string Template
        {
            get { return template; }
            set { template = value; }
        }

        public override object ValueToBind
        {
            get { return template == null ? null : Placeholder.Replace(template, match => Text(Resolve(match.Groups[1].Value, out _))); }
        }

        protected override string SourceError
        {
            get
            {
                // A null template binds null and is not an error.
                if (template == null) return null;
                foreach (Match match in Placeholder.Matches(template))
                {
                    Resolve(match.Groups[1].Value, out var error);
                    if (error != null) return error;
                }
                return null;
            }
        }

        private static string Text(object value)
        {
            // A null cell value becomes an empty string, so a missing value leaves no text in its
            // place.
            return value == null ? "" : value.ToString();
        }

        private static object Resolve(string placeholder, out string error)
        {
            error = null;
            var parts = placeholder.Split('.');
            // Splitting on dots needs exactly three parts, so {t.f} (two parts) or a name
            // containing a dot is rejected.
            if (parts.Length != 3)
            {
                error = "Placeholder {" + placeholder + "} should be {table.field.row}";
                return null;
            }
            var meta = BGRepo.I.GetMeta(parts[0]);
            var field = meta != null && meta.HasField(parts[1]) ? meta.GetField(parts[1]) : null;
            if (field == null)
            {
                error = "Placeholder {" + placeholder + "}: field " + parts[0] + "." + parts[1] + " is not found";
                return null;
            }
            // A row part that parses as an id is tried as an id first. If no row has that id, it
            // falls through to the name search.
            var entity = BGId.TryParse(parts[2], out var id) ? meta.GetEntity(id) : null;
            if (entity == null)
            {
                // Names are compared exactly and case-sensitively.
                var index = meta.FindEntityIndex(row => string.Equals(row.Name, parts[2]));
                if (index >= 0) entity = meta.GetEntity(index);
            }
            if (entity == null)
            {
                error = "Placeholder {" + placeholder + "}: row " + parts[2] + " is not found";
                return null;
            }
            return field.GetValue(entity.Index);
        }
    }
}
