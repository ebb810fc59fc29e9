namespace BansheeGz.BGDatabase
{
    /// <summary>Anything with an id</summary>
    public interface BGObjectI
    {
        /// <summary>
        /// Identity used for lookups, such as a table by id.
        /// </summary>
        BGId Id { get; }
    }
}
