/*
 * One constant: the text of an empty entry, an empty string.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Empty entry text</summary>
    public static class BGStringUiTextExt
    {
        public const string ENTRY_EMPTY = "";
    }
}
