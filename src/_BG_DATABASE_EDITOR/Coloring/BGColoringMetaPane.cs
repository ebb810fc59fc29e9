/*
 * Edits the meta-level coloring, either no color or a solid color, for the entity picked in a
 * list. The list's selection callback stores the entity. Each Gui pass draws a header with its
 * name and a mode popup, then a color field when the stored mode is SolidColor. Changes go to
 * BGColoringSettings and are marked dirty.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringMetaPane:BGView
    {
        private readonly BGListView<BGMetaEntity> list;
        private BGMetaEntity currentMeta;

        public BGColoringMetaPane(BGListView<BGMetaEntity> list)
        {
            this.list = list;
            // Overwrites any selection handler already set on the list.
            list.OnSelect = OnSelect;
        }

        private void OnSelect(BGMetaEntity obj) => currentMeta = obj;

        public override void Gui()
        {
            if (currentMeta == null)
            {
                BGEditorUtility.Horizontal(()=>
                {
                    BGEditorUtility.Label(Resources.SelectAnEntity);
                    GUILayout.FlexibleSpace();
                });
                return;
            }
            BGEditorUtility.Horizontal(Gui0);
            var metaSetting = BGColoringSettings.Model.GetMetaSetting(currentMeta.Id);
            if (metaSetting != null)
            {
                if (metaSetting.Mode == BGColoringModelMeta.BGColoringModeEnum.SolidColor)
                {
                    var newV = EditorGUILayout.ColorField(new GUIContent(Resources.ColorViaCode), metaSetting.Color);
                    // Marked dirty only when the color actually changes.
                    if (metaSetting.Color != newV)
                    {
                        metaSetting.Color = newV;
                        BGColoringSettings.MarkDirty();
                    }
                }
            }
        }

        private void Gui0()
        {
            BGEditorUtility.Label(currentMeta.Name);
            Popup1();
            GUILayout.FlexibleSpace();
        }

        private void Popup1()
        {
            var metaSetting = BGColoringSettings.Model.GetMetaSetting(currentMeta.Id);
            // With no stored setting, the popup shows the enum's zero value.
            var current = metaSetting!=null? (int) metaSetting.Mode : 0;
            var result = (BGColoringModelMeta.BGColoringModeEnum) EditorGUILayout.EnumPopup(
                (BGColoringModelMeta.BGColoringModeEnum) current, BGStyle.Editor_MiniPopup);
            // Returns early, so nothing changes unless a different mode was picked.
            if (current == (int) result) return;
            // Values other than NoColor and SolidColor match no case and change nothing.
            switch (result)
            {
                    case BGColoringModelMeta.BGColoringModeEnum.NoColor:
                          BGColoringSettings.Model.RemoveMetaSetting(currentMeta.Id);
                        break;
                    case BGColoringModelMeta.BGColoringModeEnum.SolidColor:
                        // Creates the meta setting on demand and resets its color to red with
                        // alpha 0.2 each time SolidColor is chosen.
                        metaSetting = metaSetting??BGColoringSettings.Model.EnsureMetaSetting(currentMeta.Id);
                        metaSetting.Mode = BGColoringModelMeta.BGColoringModeEnum.SolidColor;
                        metaSetting.Color = new Color(1, 0, 0, 0.2f);
                        BGColoringSettings.MarkDirty();
                        break;
            }
        }
    }
}
