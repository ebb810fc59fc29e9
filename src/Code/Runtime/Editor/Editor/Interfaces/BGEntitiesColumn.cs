namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Table column known by a string id rather than by a database field.
    /// </summary>
    public interface BGEntitiesColumnI
    {
        /// <summary>
        /// Column id
        /// </summary>
        string ColumnId { get; }
    }
}
