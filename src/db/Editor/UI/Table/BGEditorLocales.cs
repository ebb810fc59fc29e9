/*
 * Supplies the labels and hints of the reorder-fields table through one shared instance.
 * SelectedFieldsTableLabel and SelectedFieldsTableLabel2 sit on either side of a count, as in
 * "Selected: 3 field(s)".
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the reorder fields table</summary>
    public class BGEditorLocales
    {
        public static readonly BGEditorLocales Inst = new BGEditorLocales();

        public string SelectedFieldsTableLabel => "Selected: ";
        public string SelectedFieldsTableLabel2 => " field(s)";
        public string FilterTableClearButtonHint => "Clear the filter";
        public string ButtonMoveUpHint => "Move the selected fields up";
        public string ButtonMoveDownHint => "Move the selected fields down";
        public string TableFieldMoveUp => "Up";
        public string TableFieldMoveDown => "Down";
        public string Service => "";
        public string TableSelectAllHint => "Select all";
    }
}
