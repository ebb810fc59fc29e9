/*
 * Checks a table's rows in the order Start, Validate for each row, then Finish. Names are stored
 * in a dictionary with the first row that used them, so each repeated name is reported against
 * that row. Finish adds the singleton row-count check and clears the dictionary.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Validates the rows of a table as a whole: unique names and the single row of a singleton table</summary>
    public class BGMetaEntityValidator
    {
        private const string DuplicateName = "Table {0} requires unique names, but row {1} has the same name [{2}] as row {3}";
        private const string SingletonRows = "Table {0} is a singleton, but it has {1} rows";

        private readonly BGMetaEntity meta;
        private readonly Dictionary<string, int> rowByName = new Dictionary<string, int>();

        private BGMetaEntityValidator(BGMetaEntity meta)
        {
            this.meta = meta;
        }

        /// <summary>The validator for this table</summary>
        public static BGMetaEntityValidator GetValidator(BGMetaEntity meta)
        {
            return new BGMetaEntityValidator(meta);
        }

        /// <summary>
        /// Clears the names from a previous run, even one that ended without calling Finish.
        /// </summary>
        public void Start(BGValidationLog schemaLog, BGValidationLog metaLog)
        {
            rowByName.Clear();
        }

        public void Validate(BGEntity entity, BGValidationLog schemaLog, BGValidationLog metaLog)
        {
            // Skipped when names need not be unique or when meta.EmptyName is set.
            if (!meta.UniqueName || meta.EmptyName) return;
            // A null name is stored as "", since a null dictionary key throws; as a result, a null
            // name and an empty name count as duplicates.
            var name = entity.Name ?? "";
            if (rowByName.TryGetValue(name, out var firstRow)) BGValidator.Add(new[] {schemaLog, metaLog}, DuplicateName, meta.Name, entity.Index, name, firstRow);
            else rowByName.Add(name, entity.Index);
        }

        public void Finish(BGValidationLog schemaLog, BGValidationLog metaLog)
        {
            // Uses CountEntities rather than the rows seen by Validate, so the check runs even
            // when the name check was skipped; e.g. 3 rows gives "... but it has 3 rows".
            if (meta.Singleton && meta.CountEntities > 1) BGValidator.Add(new[] {schemaLog, metaLog}, SingletonRows, meta.Name, meta.CountEntities);
            rowByName.Clear();
        }
    }
}
