namespace BansheeGz.BGDatabase
{
    /// <summary>Where a graph runs: decides which units the editor offers</summary>
    public enum BGCalcGraphTypeEnum
    {
        Normal,
        Action,
        SettersRule,
        Generic,
        View,
        Binder,
        Custom,
        EntityLevel,
        GameObjectLevel,
        InitializationLevel,
        DoesNotMatter
    }
}
