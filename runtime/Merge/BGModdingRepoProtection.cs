using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// What mods may change: flags (true: disabled, false: enabled) on cells, on rows (edit, delete) and on tables (adding rows).
    /// A cell flag wins over its row's edit flag; without flags everything is allowed
    /// </summary>
    public class BGModdingRepoProtection
    {
        /// <summary>Summary of a field's cell flags</summary>
        public enum FieldSettingEnum
        {
            None,
            Enable,
            AddEnable,
            Disable,
            AddDisable
        }

        private const string Cell = "c/";
        private const string RowEdit = "e/";
        private const string RowDelete = "d/";
        private const string TableAdd = "a/";

        /// <summary>The flags by key (kind/ids); saved with the database</summary>
        public Dictionary<string, bool> Flags { get; set; } = new Dictionary<string, bool>();

        //================================ cells
        public bool? Get(BGId metaId, BGId fieldId, BGId entityId)
        {
            return Find(Cell + metaId + "/" + fieldId + "/" + entityId);
        }

        public void AddEnabled(BGId metaId, BGId fieldId, BGId entityId)
        {
            Flags[Cell + metaId + "/" + fieldId + "/" + entityId] = false;
        }

        public void AddDisabled(BGId metaId, BGId fieldId, BGId entityId)
        {
            Flags[Cell + metaId + "/" + fieldId + "/" + entityId] = true;
        }

        public void Remove(BGId metaId, BGId fieldId, BGId entityId)
        {
            Flags.Remove(Cell + metaId + "/" + fieldId + "/" + entityId);
        }

        /// <summary>The flag all the flagged cells of the field share (null: no flags, or different ones)</summary>
        public bool? GetFieldEdit(BGId metaId, BGId fieldId)
        {
            var prefix = Cell + metaId + "/" + fieldId + "/";
            bool? result = null;
            foreach (var pair in Flags)
            {
                if (!pair.Key.StartsWith(prefix)) continue;
                if (result.HasValue && result.Value != pair.Value) return null;
                result = pair.Value;
            }
            return result;
        }

        //================================ rows
        public bool? GetRowEdit(BGId metaId, BGId entityId)
        {
            return Find(RowEdit + metaId + "/" + entityId);
        }

        /// <summary>Flags editing the row; returns whether the flag changed</summary>
        public bool AddRowEdit(BGId metaId, BGId entityId, bool disabled = false)
        {
            return Set(RowEdit + metaId + "/" + entityId, disabled);
        }

        public bool RemoveRowEdit(BGId metaId, BGId entityId)
        {
            return Flags.Remove(RowEdit + metaId + "/" + entityId);
        }

        public bool? GetRowDelete(BGId metaId, BGId entityId)
        {
            return Find(RowDelete + metaId + "/" + entityId);
        }

        /// <summary>Flags deleting the row; returns whether the flag changed</summary>
        public bool AddRowDelete(BGId metaId, BGId entityId, bool disabled = false)
        {
            return Set(RowDelete + metaId + "/" + entityId, disabled);
        }

        public bool RemoveRowDelete(BGId metaId, BGId entityId)
        {
            return Flags.Remove(RowDelete + metaId + "/" + entityId);
        }

        //================================ checks
        public bool IsEditDisabled(BGId metaId, BGId fieldId, BGId entityId)
        {
            return Get(metaId, fieldId, entityId) ?? GetRowEdit(metaId, entityId) ?? false;
        }

        public bool IsDeleteDisabled(BGId metaId, BGId entityId)
        {
            return GetRowDelete(metaId, entityId) ?? false;
        }

        public bool IsAddDisabled(BGId metaId)
        {
            return Find(TableAdd + metaId) ?? false;
        }

        private bool? Find(string key)
        {
            return Flags.TryGetValue(key, out var disabled) ? disabled : (bool?)null;
        }

        private bool Set(string key, bool disabled)
        {
            if (Flags.TryGetValue(key, out var old) && old == disabled) return false;
            Flags[key] = disabled;
            return true;
        }
    }
}
