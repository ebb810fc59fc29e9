/*
 * Edits a calc variable that references a meta. The cell button shows the meta's name or the
 * not-set text. Clicking it opens a context menu that lists each meta in the repository and checks
 * the current one. SelectMeta offers the same choice through a popup tree with a leave button that
 * passes null.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general reference edit control.
    /// </summary>
    public class BGCalcVarEditorMeta : BGCalcVarEditorA
    {
        public override int TypeCode => 12;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            var meta = (BGMetaEntity) variable.Value;

            if (!GUILayout.Button(meta == null ? BGEditorI18N.BGNotSet : meta.Name, BGStyle.CellButton, ctx.Options)) return;

            var menu = new GenericMenu();
            // One menu item per meta; Equals marks the item matching the current value, and
            // choosing an item assigns that meta directly.
            BGRepo.I.ForEachMeta(m => menu.AddItem(new GUIContent(m.Name), Equals(meta, m), () => variable.Value = m));

            menu.ShowAsContext();
        }

        public static void SelectMeta(System.Action<BGMetaEntity> setter)
        {
            BGTreeViewMeta metaTree = null;

            BGPopup.Popup(BGEditorI18N.BGReferenceEntity_title, 450, 400, popup =>
            {
                // Built on the first popup pass and reused afterwards; each selection is cast to
                // BGMetaEntity before reaching the setter.
                if (metaTree == null) metaTree = new BGTreeViewMeta(new BGTreeViewMeta.TreeConfig()) {UseScrollView = true, OnSelect = o =>
                {
                    var entity = (BGMetaEntity) o;

                    setter(entity);
                    popup.Close();
                }};

                // Clearing passes null to the setter and closes the popup without touching the
                // tree.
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
