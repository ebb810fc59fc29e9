namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>What part of the database asset a modification touched</summary>
    public enum BGAssetModificationType
    {
        Meta
    }

    public partial class BGRepoWindow
    {
        /// <summary>Marks the database asset as modified, so it is saved</summary>
        public void AddAssetModification(BGAssetModificationType type)
        {
            repoSaver.Changed = true;
        }
    }
}
