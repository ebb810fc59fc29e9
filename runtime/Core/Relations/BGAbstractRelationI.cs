using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field whose values point to rows (of other tables or of the same one)</summary>
    public interface BGAbstractRelationI
    {
        /// <summary>What happens to the rows that point to a row when that row is deleted</summary>
        BGEntityDeleteRelationMode OnEntityDeleteMode { get; set; }

        bool IsReversedListOrderIgnored { get; set; }

        /// <summary>Rows of this field's table that point to the given row; null if there are none</summary>
        List<BGEntity> GetRelatedIn(BGId entityId);
    }
}
