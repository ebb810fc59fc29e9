/*
 * Loads the database when this component wakes and can log how long that took. Lists of table,
 * key, index and reverse-relation settings are serialized with the component. Each setting stores
 * only text ids. Its table, key, index or field is resolved through FindMeta against BGRepo.I each
 * time it is read, and it yields null when the id does not parse or the item is gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Loads the database when the scene starts, with the tables, keys, indexes and reverse relations to prepare</summary>
    public class BGDatabasePreloaderGo : MonoBehaviour
    {
        /// <summary>A table to preload</summary>
        [Serializable]
        public class PreloaderMetaSetting
        {
            [SerializeField] private string metaId;

            public string MetaId
            {
                get { return metaId; }
            }

            /// <summary>The table (null if it no longer exists)</summary>
            public BGMetaEntity Meta
            {
                // The table is looked up again on every read, so it becomes null at once if the
                // table is deleted.
                get { return FindMeta(metaId); }
            }
        }

        /// <summary>A key to build</summary>
        [Serializable]
        public class PreloaderKeySetting
        {
            [SerializeField] private string metaId;
            [SerializeField] private string keyName;

            public BGKey Key
            {
                get
                {
                    var meta = FindMeta(metaId);
                    // Null when the table is missing or has no key by that name; HasKey is checked
                    // first, so GetKey is only called for a name that exists.
                    return meta != null && meta.HasKey(keyName) ? meta.GetKey(keyName) : null;
                }
            }
        }

        /// <summary>An index to build</summary>
        [Serializable]
        public class PreloaderIndexSetting
        {
            [SerializeField] private string metaId;
            [SerializeField] private string indexName;

            public BGIndex Index
            {
                get
                {
                    var meta = FindMeta(metaId);
                    // Same check as for keys: null unless the table exists and HasIndex finds the
                    // name.
                    return meta != null && meta.HasIndex(indexName) ? meta.GetIndex(indexName) : null;
                }
            }
        }

        /// <summary>A relation whose reverse (who refers to a row) to build</summary>
        [Serializable]
        public class PreloaderRelationSetting
        {
            [SerializeField] private string metaId;
            [SerializeField] private string fieldId;

            public BGField Field
            {
                get
                {
                    var meta = FindMeta(metaId);
                    // The field id is stored as text; an unparsable id gives null, as does a
                    // missing table.
                    return meta != null && BGId.TryParse(fieldId, out var id) ? meta.GetField(id, false) : null;
                }
            }
        }

        [SerializeField] private bool doNotInitializeKeys;
        [SerializeField] private bool printLoadingTime;
        [SerializeField] private List<PreloaderMetaSetting> tableSettings = new List<PreloaderMetaSetting>();
        [SerializeField] private List<PreloaderKeySetting> keys = new List<PreloaderKeySetting>();
        [SerializeField] private List<PreloaderIndexSetting> indexes = new List<PreloaderIndexSetting>();
        [SerializeField] private List<PreloaderRelationSetting> reverseRelations = new List<PreloaderRelationSetting>();

        /// <summary>Whether keys, indexes and reverse relations are left to be built on first use</summary>
        public bool DoNotInitializeKeys
        {
            get { return doNotInitializeKeys; }
            set { doNotInitializeKeys = value; }
        }

        public bool PrintLoadingTime
        {
            get { return printLoadingTime; }
            set { printLoadingTime = value; }
        }

        public IEnumerable<PreloaderMetaSetting> TableSettings
        {
            get { return tableSettings; }
        }

        public List<PreloaderKeySetting> Keys
        {
            get { return keys; }
        }

        public List<PreloaderIndexSetting> Indexes
        {
            get { return indexes; }
        }

        public List<PreloaderRelationSetting> ReverseRelations
        {
            get { return reverseRelations; }
        }

        /// <summary>The setting of a table (null if the table is not preloaded)</summary>
        public PreloaderMetaSetting GetMetaSetting(BGId metaId)
        {
            var id = metaId.ToString();
            // Ids are compared as BGId.ToString text, matching how MetaId was stored. Find returns
            // the first match, or null when the table has no setting.
            return tableSettings.Find(setting => setting.MetaId == id);
        }

        public void RemoveMetaSetting(BGId metaId)
        {
            var id = metaId.ToString();
            // RemoveAll drops every setting with this id, duplicates included, and does nothing
            // when none match.
            tableSettings.RemoveAll(setting => setting.MetaId == id);
        }

        private void Awake()
        {
            // The stopwatch starts before BGRepo.Ok is read, so the logged time covers that call.
            // The log is written only when printLoadingTime is set and says whether Ok was true.
            var stopwatch = Stopwatch.StartNew();
            var loaded = BGRepo.Ok;
            if (printLoadingTime) UnityEngine.Debug.Log("BGDatabase " + (loaded ? "loaded" : "failed to load") + " in " + stopwatch.ElapsedMilliseconds + " ms");
        }

        private static BGMetaEntity FindMeta(string metaId)
        {
            // A null or unparsable id gives null without asking the repository.
            return BGId.TryParse(metaId, out var id) ? BGRepo.I.GetMeta(id) : null;
        }
    }
}
