using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Base of BGDatabase's descriptors: a name to show for the class</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BGAttribute : Attribute
    {
        public string Name { get; set; }

        /// <summary>The descriptor's name of the type, null if it has none</summary>
        public static string GetName(Type type)
        {
            return BGUtil.GetAttribute<BGAttribute>(type, true)?.Name;
        }
    }
}
