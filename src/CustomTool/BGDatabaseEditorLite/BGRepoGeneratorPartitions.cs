namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>File name pattern of the partition files beside the database file</summary>
    public static class BGRepoGeneratorPartitions
    {
        public const string FilePostfix = "_partition*";
    }
}
