/*
 * Edits the coloring mode of the meta entity picked in a shared list view. The constructor hooks
 * the list's selection callback, which stores the chosen meta. Each Gui pass then draws a header
 * row with the name and a mode popup. Below it comes the editor for the stored mode, built from
 * base pane helpers. Mode changes go to the static BGColoringSettings model, are marked dirty and
 * trigger BGColoringWindow.InitAll.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringEntityMetaPane:BGColoringCellPane
    {
        private readonly BGListView<BGMetaEntity> list;
        private BGMetaEntity currentMeta;

        public BGColoringEntityMetaPane(BGListView<BGMetaEntity> list, BGColoringWindow window) : base(window)
        {
            this.list = list;
            // Assigning replaces any handler the list already had, so only this pane receives
            // selections from it.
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
            // Read after Gui0 so that a mode picked in the popup during this same pass is shown at
            // once. A null result means no entity setting exists, and nothing more is drawn.
            var entitySetting = BGColoringSettings.Model.GetEntitySetting(currentMeta.Id);
            if (entitySetting == null) return;
            ShowPriority(entitySetting);
            switch (entitySetting.Mode)
            {
                    case BGColoringModelEntity.BGColoringModeEnum.EnumValueBased:
                         ShowEnumGui(entitySetting, currentMeta);break;
                    case BGColoringModelEntity.BGColoringModeEnum.SingleRelationBased:
                         ShowRelationGui(entitySetting, currentMeta);break;
                    case BGColoringModelEntity.BGColoringModeEnum.Code:
                         ShowProviderGui(entitySetting);break;
                    case BGColoringModelEntity.BGColoringModeEnum.Graph:
                         ShowGraphGui(entitySetting);break;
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
            var setting = BGColoringSettings.Model.GetEntitySetting(currentMeta.Id);
            // Without a stored setting, the popup starts at the enum's zero value.
            var current = setting!=null? (int) setting.Mode : 0;
            var result = (BGColoringModelEntity.BGColoringModeEnum) EditorGUILayout.EnumPopup(
                (BGColoringModelEntity.BGColoringModeEnum) current, BGStyle.Editor_MiniPopup);
            // Returning here keeps settings from being marked dirty and windows from being
            // reinitialized on every pass when nothing new was picked.
            if (current == (int) result) return;
            switch (result)
            {
                    case BGColoringModelEntity.BGColoringModeEnum.NoColor:
                        BGColoringSettings.Model.RemoveEntitySetting(currentMeta.Id);
                        break;
                    case BGColoringModelEntity.BGColoringModeEnum.EnumValueBased:
                    case BGColoringModelEntity.BGColoringModeEnum.SingleRelationBased:
                    case BGColoringModelEntity.BGColoringModeEnum.Code:
                    case BGColoringModelEntity.BGColoringModeEnum.Graph:
                          // Reuses the existing setting when there is one and otherwise creates
                          // it, so switching between coloring modes keeps the same setting object.
                          setting = setting??BGColoringSettings.Model.EnsureEntitySetting(currentMeta.Id);
                          setting.Mode = result;
                          BGColoringSettings.MarkDirty();
                        break;
            }
            BGColoringSettings.MarkDirty();
            BGColoringWindow.InitAll();
        }

    }
}
