using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A serializable reference to a row of one of the tables of a view</summary>
    [Serializable]
    public class BGViewEntityReference : BGViewReference
    {
        [SerializeField] private long metaIdHigh;
        [SerializeField] private long metaIdLow;
        [SerializeField] private long entityIdHigh;
        [SerializeField] private long entityIdLow;

        /// <summary>The row (null if it is not set or does not exist)</summary>
        public BGEntity Entity
        {
            get
            {
                var metaId = new BGId(metaIdHigh, metaIdLow);
                var meta = metaId.IsEmpty ? null : BGRepo.I.GetMeta(metaId);
                var entityId = new BGId(entityIdHigh, entityIdLow);
                return meta == null || entityId.IsEmpty ? null : meta.GetEntity(entityId);
            }
        }
    }
}
