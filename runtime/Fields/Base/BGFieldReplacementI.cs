namespace BansheeGz.BGDatabase
{
    /// <summary>Marks a field type that replaces another one (the editor labels its fields so)</summary>
    public interface BGFieldReplacementI
    {
    }
}
