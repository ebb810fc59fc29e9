namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marker for custom menu items of a row: implementations are found by reflection</summary>
    public interface BGMenuItemEntity : BGMenuItemI<BGEntity>
    {
    }
}
