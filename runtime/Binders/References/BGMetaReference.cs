using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A serializable reference to a table, to use as a field of a component</summary>
    [Serializable]
    public class BGMetaReference
    {
        [SerializeField] private string metaId;

        /// <summary>The only table the reference may point at (subclasses set it; empty: the table is chosen)</summary>
        public virtual BGId MetaIdConstraint
        {
            get { return BGId.Empty; }
        }

        /// <summary>The table (null if it is not set or does not exist)</summary>
        public BGMetaEntity Meta
        {
            get
            {
                var id = MetaIdConstraint;
                if (id.IsEmpty && !BGId.TryParse(metaId, out id)) return null;
                return BGRepo.I.GetMeta(id);
            }
        }

        /// <summary>Parses a stored id (empty if it is not set)</summary>
        protected static BGId ToId(string value)
        {
            return BGId.TryParse(value, out var id) ? id : BGId.Empty;
        }
    }
}
