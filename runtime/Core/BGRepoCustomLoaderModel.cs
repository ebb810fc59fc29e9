/*
 * Holds database content handed over in memory: one main resource plus extra resources kept by
 * name in a dictionary. Each resource pairs a name and an asset id with its bytes. A subclass can
 * override Content to supply the bytes some other way, using the protected constructor, which
 * leaves everything unset.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>Database content given directly (not from Resources): the database and its extra parts by name</summary>
    public class BGRepoCustomLoaderModel
    {
        /// <summary>Content of one database file</summary>
        public class DatabaseResource
        {
            private readonly byte[] content;

            protected DatabaseResource()
            {
            }

            public DatabaseResource(string name, byte[] content, string assetId)
            {
                Name = name;
                this.content = content;
                AssetId = assetId;
            }

            public string Name { get; }

            public string AssetId { get; }

            public virtual byte[] Content
            {
                get { return content; }
            }
        }

        private readonly Dictionary<string, DatabaseResource> parts = new Dictionary<string, DatabaseResource>();

        public BGRepoCustomLoaderModel(DatabaseResource database)
        {
            Database = database;
        }

        public DatabaseResource Database { get; }

        public void Add(string name, DatabaseResource resource)
        {
            // Assigns through the indexer, so adding a second resource under the same name
            // replaces the first instead of throwing.
            parts[name] = resource;
        }
    }
}
