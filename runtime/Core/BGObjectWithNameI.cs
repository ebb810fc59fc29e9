namespace BansheeGz.BGDatabase
{
    /// <summary>Object with an id and a name</summary>
    public interface BGObjectWithNameI : BGObjectI
    {
        /// <summary>
        /// Name of the object; tables and views share one name space per repo.
        /// </summary>
        string Name { get; }
    }
}
