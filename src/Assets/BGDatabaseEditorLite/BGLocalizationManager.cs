namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the ScriptableObject field manager</summary>
    public static class BGLocalizationManager
    {
        public const string ClassnameOptional = "Not set (optional: any ScriptableObject can be assigned)";
    }
}
