/*
 * Constructor of the reverse relation column. It uses the field's full name as the header and
 * keeps the table, field, view context and optional row highlighter. It then registers the
 * column's width handlers for that field.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGReverseRelationColumn
    {
        public BGReverseRelationColumn(BGMetaEntity meta, BGField field, BGEntityViewContext context, BGTableEntityRowHighlighter rowHighlighter = null) : base(field.FullName)
        {
            this.meta = meta;
            this.field = field;
            // The field must implement BGAbstractRelationI; otherwise this cast throws
            // InvalidCastException and no column is built.
            relation = (BGAbstractRelationI) field;
            this.context = context;
            this.rowHighlighter = rowHighlighter;
            columnId = GetColumnId(field);
            BGColumnsProvider.AssignColumnWidthHandlers(this, meta, field.Id);
            UseGuiMethod = true;
        }
    }
}
