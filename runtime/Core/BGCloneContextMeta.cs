using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>How to clone a table into a repo: into which table, with what settings, which fields and rows</summary>
    public class BGCloneContextMeta
    {
        public BGCloneContextMeta(BGRepo repo)
        {
            Repo = repo;
        }

        public BGRepo Repo { get; }

        /// <summary>The table to clone into; if null, the table with the same id (created if missing)</summary>
        public BGMetaEntity TargetMeta { get; set; }

        /// <summary>Settings for the target table instead of the source table's</summary>
        public byte[] CustomConfig { get; set; }

        public Predicate<BGField> FieldFilter { get; set; }

        public Predicate<BGEntity> EntityFilter { get; set; }

        public bool WithData { get; set; } = true;
    }
}
