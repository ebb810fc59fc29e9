/*
 * String constants of the field reference drawer: a field name and a type name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldReferenceDrawer
    {
        private const string FIELD = "fieldId";
        private const string MULTILINE_TYPE_NAME = "BGFieldReference";
    }
}
