namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Points to a table and, optionally, one of its rows, by ids, so it survives reloads of the database</summary>
    public class BGEntityPointer
    {
        public BGEntityPointer(BGId metaId, BGId entityId)
        {
            MetaId = metaId;
            EntityId = entityId;
        }

        public BGId MetaId { get; }

        /// <summary>Empty if the pointer is to the table only</summary>
        public BGId EntityId { get; set; }

        /// <summary>The table, or null if it is gone</summary>
        public BGMetaEntity GetMeta()
        {
            return BGRepo.I.GetMeta(MetaId);
        }

        /// <summary>The row, or null if there is none or it is gone</summary>
        public BGEntity GetEntity()
        {
            return EntityId.IsEmpty ? null : GetMeta()?.GetEntity(EntityId);
        }
    }
}
