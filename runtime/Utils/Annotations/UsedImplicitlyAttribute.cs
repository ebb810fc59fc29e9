using System;

namespace BansheeGz.BGDatabase.Annotations
{
    /// <summary>The element is used implicitly (by reflection), not unused</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class UsedImplicitlyAttribute : Attribute
    {
        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
        {
            TargetFlags = targetFlags;
        }

        public ImplicitUseTargetFlags TargetFlags { get; }
    }
}
