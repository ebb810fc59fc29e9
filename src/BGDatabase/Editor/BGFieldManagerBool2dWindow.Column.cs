/*
 * Sets up one column of the bool grid: its index becomes the header text, its width is fixed, and
 * UseGuiMethod is switched on.
 */
namespace BansheeGz.BGDatabase.Editor
{
    internal partial class BGFieldManagerBool2dWindow
    {
        partial class BGBoolRowColumn
        {
            public BGBoolRowColumn(Bool2DTable table, int column, int width, BGFieldBool2d field, BGEntity entity) : base(column.ToString())
            {
                this.table = table;
                this.column = column;
                this.field = field;
                this.entity = entity;
                GetWidth = () => width;
                UseGuiMethod = true;
            }
        }
    }
}
