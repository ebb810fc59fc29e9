/*
 * Edits a calc variable that references a field. The cell button shows the field's full name or
 * the not-set text, and clicking it opens a popup with a meta tree that includes fields.
 * SelectField hands the chosen field to the setter and closes the popup, while a leave button
 * passes null instead.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general reference edit control.
    /// </summary>
    public class BGCalcVarEditorField : BGCalcVarEditorA
    {
        public override int TypeCode => 14;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            var field = (BGField) variable.Value;

            if (!GUILayout.Button(field == null ? BGEditorI18N.BGNotSet : field.FullName, BGStyle.CellButton, ctx.Options)) return;

            SelectField(v => variable.Value = v);
        }

        public static void SelectField(System.Action<BGField> setter)
        {
            // Captured by the popup callback, which runs on every GUI pass, so the tree is built
            // on the first pass and reused afterwards.
            BGTreeViewMeta metaTree = null;

            BGPopup.Popup(BGEditorI18N.BGReferenceField_title, 400, 400, popup =>
            {
                if (metaTree == null)
                    metaTree = new BGTreeViewMeta(new BGTreeViewMeta.TreeConfig {IncludeFields = true})
                    {
                        OnSelect = o =>
                        {
                            // Clicking a meta node leaves the popup open; any other node is cast
                            // to BGField and passed on.
                            if (o is BGMetaEntity) return; 
                            
                            setter((BGField)o);
                            popup.Close();
                        },
                        UseScrollView = true
                    };

                // Drawn above the tree on every pass, so the user can clear the reference without
                // picking a field.
                if (GUILayout.Button(BGEditorI18N.BGReferenceField_leave, BGStyle.Button)) //reset field
                {
                    setter(null);
                    popup.Close();
                }

                metaTree.Gui();
            });
        }
    }
}
