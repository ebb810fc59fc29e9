namespace BansheeGz.BGDatabase
{
    /// <summary>A source of the default database's content</summary>
    public abstract class BGLoaderForRepoA
    {
        /// <summary>
        /// Name of the source, shown as where the database came from.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>The database bytes, null if there is no database there</summary>
        internal abstract byte[] Load();
    }
}
