namespace BansheeGz.BGDatabase
{
    public partial class BGAddonModding
    {
        /// <summary>What mods may change</summary>
        public BGModdingRepoProtection RepoProtection { get; set; } = new BGModdingRepoProtection();
    }
}
