namespace BansheeGz.BGDatabase
{
    /// <summary>How a unit finds a database object: given directly, or by its index, id or name</summary>
    public enum BGCalcUnitSourceEnum
    {
        Entity,
        Index,
        Id,
        Name
    }
}
