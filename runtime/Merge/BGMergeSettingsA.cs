using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Merge settings: the mode, the default flags for the tables, and the settings of each table taking part</summary>
    [Serializable]
    public abstract class BGMergeSettingsA<T> where T : BGMergeSettingsTableA, new()
    {
        [SerializeField] private BGMergeModeEnum mode;
        [SerializeField] private bool addMissing;
        [SerializeField] private bool removeOrphaned;
        [SerializeField] private bool updateMatching;
        [SerializeField] private List<T> settings = new List<T>();

        public event Action OnChange;

        public BGMergeModeEnum Mode
        {
            get { return mode; }
            set
            {
                if (mode == value) return;
                mode = value;
                FireChange();
            }
        }

        public bool AddMissing
        {
            get { return addMissing; }
            set { Set(ref addMissing, value); }
        }

        public bool RemoveOrphaned
        {
            get { return removeOrphaned; }
            set { Set(ref removeOrphaned, value); }
        }

        public bool UpdateMatching
        {
            get { return updateMatching; }
            set { Set(ref updateMatching, value); }
        }

        /// <summary>Whether the table has settings of its own</summary>
        public bool Has(BGId metaId)
        {
            return GetSettings(metaId) != null;
        }

        /// <summary>The settings of the table (null if it has none)</summary>
        public T GetSettings(BGId metaId)
        {
            return settings.Find(setting => setting.MetaId == metaId);
        }

        public void Remove(BGId metaId)
        {
            if (settings.RemoveAll(setting => setting.MetaId == metaId) > 0) FireChange();
        }

        public void ForEachSetting(Action<T> action)
        {
            foreach (var setting in settings) action(setting);
        }

        /// <summary>The settings of the table; if missing, they are added, set up by init</summary>
        protected T EnsureSettings(BGId metaId, Action<T> init)
        {
            var result = GetSettings(metaId);
            if (result != null) return result;
            result = new T { MetaId = metaId };
            init?.Invoke(result);
            result.OnChange += FireChange;
            settings.Add(result);
            FireChange();
            return result;
        }

        protected void FireChange()
        {
            OnChange?.Invoke();
        }

        private void Set(ref bool flag, bool value)
        {
            if (flag == value) return;
            flag = value;
            FireChange();
        }
    }
}
