namespace BansheeGz.BGDatabase
{
    /// <summary>What a relation does with its rows when a row they point to is deleted</summary>
    public enum BGEntityDeleteRelationMode
    {
        /// <summary>Keep the row, clear the reference</summary>
        KeepRelation,

        /// <summary>Delete the row that points to the deleted one</summary>
        DeleteRelation,

        /// <summary>Keep the row, clear the reference (view relations)</summary>
        KeepEntity,

        /// <summary>Delete the row that points to the deleted one (view relations)</summary>
        RemoveEntity
    }
}
