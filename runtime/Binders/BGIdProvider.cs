namespace BansheeGz.BGDatabase
{
    /// <summary>The convention by which user objects (MonoBehaviours, ScriptableObjects) tell the row they stand for</summary>
    public static class BGIdProvider
    {
        /// <summary>Name of the text field holding the row id</summary>
        public const string BgId = "bgId";
    }
}
