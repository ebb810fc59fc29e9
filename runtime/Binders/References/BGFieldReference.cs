using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A serializable reference to a field of a table</summary>
    [Serializable]
    public class BGFieldReference : BGMetaReference
    {
        [SerializeField] private string fieldId;

        /// <summary>Row id of a cell reference (BGCellReference); unused by a plain field reference</summary>
        public string field;

        /// <summary>The field (null if it is not set or does not exist)</summary>
        public BGField Field
        {
            get
            {
                var id = ToId(fieldId);
                return id.IsEmpty ? null : Meta?.GetField(id, false);
            }
        }
    }
}
