/*
 * String constants of the entity list reference drawer: an item name and a type name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGEntityListReferenceDrawer
    {
        private const string ITEMS = "entityIds";
        private const string MULTILINE_TYPE_NAME = "BGEntityListReference";
    }
}
