namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marker for custom menu items of a field: implementations are found by reflection</summary>
    public interface BGMenuItemField : BGMenuItemI<BGField>
    {
    }
}
