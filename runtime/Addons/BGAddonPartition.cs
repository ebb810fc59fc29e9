using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>Partitioning: saving the database as several files. No partitions are defined here, so it saves the main file alone</summary>
    [AddonDescriptor(Name = "Partition", ManagerType = "BansheeGz.BGDatabase.Editor.BGAddonManagerPartition")]
    public class BGAddonPartition : BGAddon
    {
        /// <summary>Files to write: path and content</summary>
        public class SavedFiles
        {
            private readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();

            internal void Add(string path, byte[] content)
            {
                files.Add(new KeyValuePair<string, byte[]>(path, content));
            }

            public void ForEach(Action<string, byte[]> action)
            {
                foreach (var file in files) action(file.Key, file.Value);
            }
        }

        public bool Enabled { get; set; }

        /// <summary>Whether a table can be split off into a file of its own</summary>
        public static bool IsSupportedForVerticalPartitioning(BGMetaEntity meta)
        {
            return meta is BGMetaRowContract && !meta.System && string.IsNullOrEmpty(meta.Addon);
        }

        /// <summary>The files of the database saved at basicPath</summary>
        public SavedFiles Save(string basicPath)
        {
            var files = new SavedFiles();
            files.Add(basicPath, Repo.Save());
            return files;
        }
    }
}
