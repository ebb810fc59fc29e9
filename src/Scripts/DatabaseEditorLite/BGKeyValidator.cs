/*
 * Checks a unique key across rows: Validate is called once per row, then Finish once. Each row's
 * key values are joined into one string and stored with that row's index, and a repeated string
 * logs a row error and raises the duplicate count. Finish logs a summary and then resets all
 * state, so one instance can check the table again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Validates a unique key: no two rows may have the same values in the key's fields</summary>
    public class BGKeyValidator
    {
        private const string DuplicateValues = "Key {0} is unique, but row {1} ({2}) has the same values [{3}] as row {4}";
        private const string DuplicatesFound = "Key {0} is unique, but {1} row(s) repeat the values of other rows";

        private readonly BGKey key;
        private readonly List<BGField> fields;
        private readonly Dictionary<string, int> rowByValues = new Dictionary<string, int>();
        private int duplicates;

        public BGKeyValidator(BGKey key)
        {
            this.key = key;
            fields = key.FindFields();
        }

        public void Validate(BGEntity entity, Func<BGValidationLog[]> logsProvider)
        {
            // For a key that is not unique nothing is stored or counted, so Finish logs nothing
            // either.
            if (!key.IsUnique) return;
            var values = string.Join("\u0001", fields.Select(field => field.ToString(entity.Index)));
            if (rowByValues.TryGetValue(values, out var firstRow))
            {
                duplicates++;
                // firstRow is the index of the first row that had these values, not the previous
                // duplicate.
                BGValidator.Add(logsProvider(), DuplicateValues, key.FullName, entity.Index, entity.FullName, values.Replace('\u0001', ','), firstRow);
            }
            else rowByValues.Add(values, entity.Index);
        }

        public void Finish(BGValidationLog schemaLog, BGValidationLog metaLog)
        {
            if (duplicates > 0) BGValidator.Add(new[] {schemaLog, metaLog}, DuplicatesFound, key.FullName, duplicates);
            // Resetting here prevents values and counts from one run leaking into the next.
            rowByValues.Clear();
            duplicates = 0;
        }
    }
}
