/*
 * Keeps one table's merge settings, the table id and a list of chosen field ids, both stored as
 * strings so Unity can serialize them. AddField, RemoveField and Set raise OnChange only on a real
 * change. The owning merge settings subscribe to that event and pass it on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Merge settings of one table: which of its fields take part</summary>
    [Serializable]
    public abstract class BGMergeSettingsTableA
    {
        [SerializeField] private string metaId;
        /// <summary>
        /// AddField checks for the id first, so the list holds no duplicates and one Remove clears
        /// an id.
        /// </summary>
        [SerializeField] private List<string> fields = new List<string>();

        public event Action OnChange;

        public BGId MetaId
        {
            // Missing or unparsable text reads as BGId.Empty.
            get { return BGId.TryParse(metaId, out var id) ? id : BGId.Empty; }
            // Only code in this assembly assigns the table, and doing so raises no OnChange.
            internal set { metaId = value.ToString(); }
        }

        public bool HasField(BGId fieldId)
        {
            return fields.Contains(fieldId.ToString());
        }

        public void AddField(BGId fieldId)
        {
            if (HasField(fieldId)) return;
            fields.Add(fieldId.ToString());
            FireChange();
        }

        public void RemoveField(BGId fieldId)
        {
            // List.Remove returns false when the id was absent, so nothing fires in that case.
            if (fields.Remove(fieldId.ToString())) FireChange();
        }

        /// <summary>Changes a flag, telling the listeners if it changed</summary>
        protected void Set(ref bool flag, bool value)
        {
            if (flag == value) return;
            flag = value;
            FireChange();
        }

        private void FireChange()
        {
            OnChange?.Invoke();
        }
    }
}
