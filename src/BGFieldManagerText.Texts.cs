/*
 * Holds the caption text for changing a text field's value.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerText
    {
        public const string CHANGE_VALUE = "Change value";
    }
}
