/*
 * FieldColumn constructor: stores table, field, manager and editable flag, and starts the column
 * 100 wide through a getter and setter backed by width.
 */
namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGEntityListTable
	{
		private partial class FieldColumn
		{
			public FieldColumn(BGEntityListTable table, BGField field, BGFieldManagerA manager, bool editable) : base(field.Name)
			{
				this.table = table;
				this.field = field;
				this.manager = manager;
				this.editable = editable;
				width = 100;
				GetWidth = () => width;
				SetWidth = value => width = value;
				UseGuiMethod = true;
			}
		}
	}
}
