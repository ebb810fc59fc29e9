using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Marks a BGEntityListReference field that may hold the same row several times</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BGAttributeReferenceListAllowDuplicates : Attribute
    {
    }
}
