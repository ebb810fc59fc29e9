using System;

namespace BansheeGz.BGDatabase.Annotations
{
    /// <summary>The element is public API: used outside this code</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PublicAPIAttribute : Attribute
    {
    }
}
