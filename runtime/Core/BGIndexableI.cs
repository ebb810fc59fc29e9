namespace BansheeGz.BGDatabase
{
    /// <summary>Object with a position inside its container</summary>
    public interface BGIndexableI
    {
        /// <summary>
        /// Position of the object inside the container that holds it.
        /// </summary>
        int Index { get; }
    }
}
