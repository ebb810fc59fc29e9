/*
 * String constants of the entity reference drawer: an entity name and a type name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGEntityReferenceDrawer
    {
        private const string ENTITY = "entityId";
        private const string MULTILINE_TYPE_NAME = "BGEntityReference";
    }
}
