namespace BansheeGz.BGDatabase
{
    /// <summary>Something whose settings are kept as text</summary>
    public interface BGConfigurableI
    {
        string ConfigToString();

        void ConfigFromString(string config);
    }
}
