using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A serializable reference to a cell: a field (see BGFieldReference) and a row, whose id is kept in the field named field</summary>
    [Serializable]
    public class BGCellReference : BGFieldReference
    {
        /// <summary>The row (null if it is not set or does not exist)</summary>
        public BGEntity Entity
        {
            get { return Meta?.GetEntity(ToId(field)); }
        }
    }
}
