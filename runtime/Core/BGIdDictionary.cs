using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>Values by id</summary>
    public class BGIdDictionary<T> : Dictionary<BGId, T>
    {
    }
}
