/*
 * Builds the two lists of the reference-list field menu: the ids stored in one row's cell, each
 * with a find and a remove button, and the GameObjects that carry a chosen id.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerReferenceListMV
    {
        private partial class ListView
        {
            //the stored ids: id with its number of GameObjects, a button to list those GameObjects, a remove button
            public ListView(MenuData menu) : base(null, null)
            {
                field = menu.Field;
                // The row index is taken once, when the view is built; the remove button always
                // writes to this row.
                entityIndex = menu.Entity.Index;
                Refresh();

                var nameColumn = new NameColumn();
                nameColumn.AddGui((row, context) => GUILayout.Label(row.Id + " (" + row.Uses + ")", BGStyle.CellLB, context.Options));
                Add(nameColumn);
                // Fixed 60-pixel service column; its label and tooltip come from pingContent, and
                // a click lists the GameObjects with that id.
                Add(new ColumnWithButton("", () => BGStyle.CellButtonLB, row => pingContent.text, row => menu.ShowFound(row.Id))
                    {GetWidth = () => 60, Tooltip = () => pingContent.tooltip, IsServiceColumn = true});
                Add(new ColumnWithButton("", () => BGStyle.ButtonDelete, row => "", row =>
                {
                    var ids = field.GetStoredValue(entityIndex);
                    // With no stored list nothing is removed and null is written back; Refresh
                    // then rebuilds the rows from the stored value.
                    ids?.Remove(row.Id);
                    SetStoredValue(menu.Entity, field, ids);
                    Refresh();
                }) {GetWidth = () => BGEditorUtility.MinRowHeight, IsServiceColumn = true});
            }
        }

        private partial class FoundGosList
        {
            //the GameObjects which carry the id
            public FoundGosList(BGId id)
            {
                Provider = () => BGWithId.GetAll(id);
            }
        }
    }
}
