namespace BansheeGz.BGDatabase
{
    /// <summary>A field that gives the text searches and filters compare, instead of its ToString</summary>
    public interface BGCustomSearchValueProviderI
    {
        string GetSearchValue(int entityIndex);
    }
}
