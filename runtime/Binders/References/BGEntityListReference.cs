/*
 * Holds a table reference plus a list of row ids as text, resolved to rows each time Entities is
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A serializable reference to several rows of one table</summary>
    [Serializable]
    public class BGEntityListReference : BGMetaReference
    {
        [SerializeField] private List<string> entityIds = new List<string>();

        /// <summary>The rows that exist, in order</summary>
        public List<BGEntity> Entities
        {
            get
            {
                var result = new List<BGEntity>();
                var meta = Meta;
                // A missing table or list gives an empty list, never null.
                if (meta == null || entityIds == null) return result;
                foreach (var id in entityIds)
                {
                    var entity = meta.GetEntity(ToId(id));
                    // Ids whose rows no longer exist are skipped, so the result can be shorter
                    // than entityIds, with order kept.
                    if (entity != null) result.Add(entity);
                }
                return result;
            }
        }
    }
}
