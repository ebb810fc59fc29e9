// Stand-in for Unity's API: UnityEngine.HideFlags.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's flags are defined here.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontUnloadUnusedAsset = 32
    }
}
