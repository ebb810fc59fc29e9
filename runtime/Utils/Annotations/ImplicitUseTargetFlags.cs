using System;

namespace BansheeGz.BGDatabase.Annotations
{
    /// <summary>What of a type is used implicitly (by reflection)</summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
