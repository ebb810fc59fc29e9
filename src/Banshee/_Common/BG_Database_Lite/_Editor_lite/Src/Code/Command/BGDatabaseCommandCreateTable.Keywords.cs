/*
 * Keywords and option names of the create table command.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGDatabaseCommandCreateTable
    {
        /// <summary>
        /// The command reads as "create table", from these two identifiers.
        /// </summary>
        private const string CreateTableIdentifier = "create";
        private const string CreateMetaTableIdentifier = "table";
        private const string EnumTypeName = "enumType";
        /// <summary>
        /// Same word as CreateMetaTableIdentifier.
        /// </summary>
        private const string RowName = "table";
        private const string LoaderName = "loader";
        /// <summary>
        /// Option names for the enum type, the loader and the asset bundle.
        /// </summary>
        private const string AssetBundleName = "assetbundle";
    }
}
