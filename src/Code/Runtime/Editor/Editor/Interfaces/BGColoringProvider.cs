using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I provide custom colors for BGField.Color attribute
    /// </summary>
    public interface BGColoringWithId
    {
        /// <summary>
        /// Id you will use in BGField.Color attributes
        /// </summary>
        string Id { get; }
    }
}
