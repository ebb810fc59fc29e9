namespace BansheeGz.BGDatabase
{
    /// <summary>Whether generated class names get the affix in front or at the end</summary>
    public enum BGClassNameAffixMode
    {
        Prefix,
        Suffix
    }
}
