/*
 * Ids and names of the service columns of the rows table.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGEntitiesServiceColumn
    {
        /// <summary>
        /// Reuses Warnings.extraColumnId, so both constants always hold the same value.
        /// </summary>
        public const string Id = Warnings.extraColumnId;
        public const string Name = "name";
        public const string Row = "row";
        public const string Column = "column";
        public const string Component = "component";
        public const string ExtractedColumns = "extractedColumns";
    }
}
