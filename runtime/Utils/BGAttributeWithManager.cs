using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Descriptor that names the editor class (manager) which edits the described type</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BGAttributeWithManager : BGAttribute
    {
        public string ManagerType { get; set; }
    }
}
