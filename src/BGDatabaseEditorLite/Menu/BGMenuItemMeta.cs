namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marker for custom menu items of a table: implementations are found by reflection</summary>
    public interface BGMenuItemMeta : BGMenuItemI<BGMetaEntity>
    {
    }
}
