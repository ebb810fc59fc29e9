/*
 * Edits a calc variable holding a cell reference. The cell button shows the referenced entity's
 * full name, or the not-set text, and clicking it opens a two-step picker. SelectCell keeps its
 * state in captured locals, and these persist across the popup's repeated GUI passes. In the first
 * step the user picks a field from a meta tree. In the second step the user picks an entity of
 * that field's meta, and only then is a new BGCalcCell handed to the setter.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Displays cell values
    /// </summary>
    public class BGCalcVarEditorCell : BGCalcVarEditorA
    {
        public override int TypeCode => 16;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            var cell = (BGCalcCell)variable.Value;

            // A null cell and a cell with no entity both show the not-set label.
            if (!GUILayout.Button(cell?.Entity == null ? BGEditorI18N.BGNotSet : cell.Entity.FullName, BGStyle.CellButton, ctx.Options)) return;

            SelectCell(v => variable.Value = v);
        }

        public static void SelectCell(System.Action<BGCalcCell> setter)
        {
            BGField field = null;
            BGTreeViewMeta metaTree = null;
            BGMetaManagerA.EntityChoser entityChoser = null;

            BGPopup.Popup(BGEditorI18N.BGReferenceField_title, 400, 400, popup =>
            {
                // The tree is built on the first pass and reused on later passes; selecting
                // anything other than a BGField is ignored.
                if (metaTree == null)
                    metaTree = new BGTreeViewMeta(new BGTreeViewMeta.TreeConfig {IncludeFields = true})
                    {
                        OnSelect = o =>
                        {
                            var selected = o as BGField;
                            if (selected == null) return;

                            field = selected;
                            // ExitGUI ends the current GUI pass, so the next pass sees the field
                            // set and draws the entity step instead of the tree.
                            GUIUtility.ExitGUI();
                        },
                        UseScrollView = true
                    };
                if (field == null)
                {
                    if (GUILayout.Button(BGEditorI18N.BGReferenceField_leave, BGStyle.Button)) //reset field
                    {
                        setter(null);
                        popup.Close();
                    }

                    metaTree.Gui();
                    return;
                }

                // The chooser is built once for the chosen field's meta. Picking null clears the
                // variable, and any other entity becomes a cell of that field and entity.
                if (entityChoser == null)
                {
                    entityChoser = BGMetaManagerA.GetManager(field.Meta.GetType()).GetEntityChoser(field.Meta);
                    entityChoser.OnSelect = (e) =>
                    {
                        setter(e == null ? null : new BGCalcCell(field, e));
                        popup.Close();
                    };
                }

                entityChoser.Gui();
            });
        }
    }
}
