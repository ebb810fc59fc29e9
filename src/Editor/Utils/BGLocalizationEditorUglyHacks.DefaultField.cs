namespace BansheeGz.BGDatabase.Editor
{
    public static partial class BGLocalizationEditorUglyHacks
    {
        /// <summary>Field id of the value field of a localization single value table</summary>
        public const string DefaultField = BGLoc.MetaField_Value;
    }
}
