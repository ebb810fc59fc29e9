/*
 * A popup tool for meta order. It shows a table for reordering metas and a selector for the
 * editor's meta sort setting, and both refresh the structure view when something changes.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolReorder : BGMetaToolPopupA
    {
        public override string Name { get { return Resource.Editor_reorder_popup; } }

        private BGReorderMetasTable metaTable;
        protected override UnityEngine.Vector2 Size { get { return new UnityEngine.Vector2(400, 400); } }

        protected override void Gui(BGPopup popup, BGMetaEntity meta)
        {
            // Built on the first draw and reused after that. The callback refreshes the structure
            // after a reorder.
            if (metaTable == null) metaTable = new BGReorderMetasTable(action) { HeightProvider = () => 400 };
            BGEditorUtility.Horizontal(OrderGui);
            metaTable.Gui();
        }

        private void action() { RefreshStructure(null); }

        private void OrderGui()
        {
            BGEditorUtility.Label(new UnityEngine.GUIContent(Resource.Editor_reorder_popup_order, Resource.Editor_reorder_popup_order_turtip), (int)UnityEditor.EditorGUIUtility.labelWidth);
            var newMetasSort = (BGSettingsEditorModel.MetaOrderEnum)UnityEditor.EditorGUILayout.EnumPopup(BGSettingsEditor.Model.MetasOrder, BGStyle.Editor_MiniPopup);
            // Only a real change saves the setting, fires the change event and refreshes, so a
            // redraw without input does nothing.
            if (BGSettingsEditor.Model.MetasOrder != newMetasSort)
            {
                BGSettingsEditor.Model.MetasOrder = newMetasSort;
                BGSettingsEditor.FireChange();

                RefreshStructure(null);
            }
        }

    }
}
