/*
 * Editable list of a key's fields, with the private fields list as the table's data source. Button
 * columns reorder entries through Swap or remove them from the list. OnAdd opens a popup listing
 * the table's fields not yet in the list; choosing one appends it and closes the popup.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor {

	public partial class BGKeyFieldsTable {

		//the key's fields in order: name, move up/down, remove; "add" picks another field of the table
		public BGKeyFieldsTable(BGMetaEntity meta, int popupHeight) : base(null, null){
			fields=new List<BGField>();
			Provider=() => fields;
			// The Field column reads and writes this width, so a resized column keeps its size for
			// the life of the table.
			width=200;

			Add(new ColumnString("Field", f => f.Name){GetWidth=() => width, SetWidth=w => width=w});
			Add(new ColumnWithButton("", () => BGStyle.ButtonMoveUp, f => "", f => Swap(fields.IndexOf(f), fields.IndexOf(f)-1)){GetWidth=() => BGEditorUtility.MinRowHeight, IsServiceColumn=true});
			Add(new ColumnWithButton("", () => BGStyle.ButtonMoveDown, f => "", f => Swap(fields.IndexOf(f), fields.IndexOf(f)+1)){GetWidth=() => BGEditorUtility.MinRowHeight, IsServiceColumn=true});
			Add(new ColumnWithButton("", () => BGStyle.ButtonDelete, f => "", f => fields.Remove(f)){GetWidth=() => BGEditorUtility.MinRowHeight, IsServiceColumn=true});

			OnAdd=() => {
				// Fields already in the key are filtered out, so this popup cannot add the same
				// field twice.
				var list=new FieldSelectList{Provider=() => meta.FindFields(null, f => !fields.Contains(f))};
				BGPopup.Popup("Add field", 300, popupHeight, popup => {
					list.OnSelect=f => {
						fields.Add(f);
						popup.Close();
					};
					list.Gui();
				});
			};
		}
	}
}
