/*
 * Builds a rows-table column for one field: the constructor stores what the column draws with and
 * picks the renderer and its read-only flag once.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGColumnField
    {
        public BGColumnField(BGEntityViewContext context, BGField field, BGFieldManagerA editor, BGEntitySelection selection, BGDataProtectionUI protectionUi,
            BGTableShortCutsController shortCutsController, BGKeyboardNavigationHolder keyboardNavigationHolder, BGCustomCellRenderer customRenderer) : base(field.Name)
        {
            entityContext = context;
            this.field = field;
            this.editor = editor;
            this.protectionUi = protectionUi;
            this.shortCutsController = shortCutsController;
            this.keyboardNavigationHolder = keyboardNavigationHolder;
            this.customRenderer = customRenderer;
            entityIdCustomRendererOn = customRenderer != null;
            // The id has the same form BGEntityColumnReference uses for fields, the field id as
            // text, so both name the same column.
            columnId = field.Id.ToString();
            // A renderer registered for the field wins; when none is found, the field manager
            // draws the cell.
            renderer = BGEntityColumnRendererProvider.GetRenderer(new BGEntityColumnRendererProvider.GetRendererRequest {Field = field}) ?? editor;
            //system fields are read only, except the entity name (as BGColumnDelta shows them)
            rendererReadOnly = field.System && !(field is BGFieldEntityNameContract);
            UseGuiMethod = true;
        }
    }
}
