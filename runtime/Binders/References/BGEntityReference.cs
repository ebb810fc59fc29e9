using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A serializable reference to a row</summary>
    [Serializable]
    public class BGEntityReference : BGMetaReference
    {
        [SerializeField] private string entityId;

        /// <summary>The row (null if it is not set or does not exist)</summary>
        public BGEntity Entity
        {
            get { return Meta?.GetEntity(ToId(entityId)); }
        }
    }
}
