namespace BansheeGz.BGDatabase
{
    /// <summary>How the editor edits an enum list</summary>
    public enum BGFieldEnumListModeEnum
    {
        /// <summary>Each enum value is in the list or not (a set of flags)</summary>
        StaticEnum,

        /// <summary>An ordered list where each value appears once at most</summary>
        Limited,

        /// <summary>An ordered list where values can repeat</summary>
        LimitedMultiply
    }
}
