/*
 * Private captions for the nested field manager; SeparatorArg opens with a comma to follow other
 * text.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerNested
    {
        private const string EmptyText = "Empty";
        private const string MetaNameKey = "Nested table: ";
        private const string SeparatorArg = ", reversed order ignored: ";
    }
}
