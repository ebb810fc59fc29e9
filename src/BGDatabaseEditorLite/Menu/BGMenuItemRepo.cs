namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marker for custom menu items of a repository (the Menu button of the main window): implementations are found by reflection</summary>
    public interface BGMenuItemRepo : BGMenuItemI<BGRepo>
    {
    }
}
