namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marker of the field managers that edit the value inside the cell itself (tables that only show values draw its text instead)</summary>
    public interface BGFieldManagerInlinedI
    {
    }
}
