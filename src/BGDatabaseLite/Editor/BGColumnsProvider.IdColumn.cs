/*
 * Sets the id column's identifier to the shared BGEntitiesServiceColumn.Id constant when the
 * column is built.
 */
namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGColumnsProvider
	{
		private partial class IdColumn
		{
			public IdColumn(BGTableEntities table, BGMetaEntity meta, MenuOption[] menuOptions, bool supportDuplication) : base(table, meta, menuOptions, supportDuplication)
			{
				columnId = BGEntitiesServiceColumn.Id;
			}
		}
	}
}
