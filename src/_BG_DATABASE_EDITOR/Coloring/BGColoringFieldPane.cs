/*
 * Edits the coloring of a single field chosen in a BGColoringFieldTree, which reports its
 * selection through a callback; only fields are kept. Field settings live two levels deep in
 * BGColoringSettings: a container per meta, keyed by the field's MetaId, holds one setting per
 * field Id. Each pass draws the field name with a mode popup, then the editor for the stored mode.
 * Mode changes mark settings dirty and reinitialize all coloring windows.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringFieldPane : BGColoringCellPane
    {
        private readonly BGColoringFieldTree tree;
        private BGField currentField;

        public BGColoringFieldPane(BGColoringWindow window, BGColoringFieldTree tree) : base(window)
        {
            this.tree = tree;
            // Replaces any earlier selection handler on the tree.
            tree.OnSelect = OnSelect;
        }

        private void Gui1()
        {
            var settings = BGColoringSettings.Model.GetFieldsSetting(currentField.MetaId);
            BGColoringModelField fieldSetting = null;
            if (settings != null) fieldSetting = settings.GetFieldSetting(currentField.Id);
            // When either level is missing, the popup starts at the enum's zero value.
            var current = fieldSetting != null ? (int) fieldSetting.Mode : 0;

            var result = (BGColoringModelField.BGColoringModeEnum) EditorGUILayout.EnumPopup(
                (BGColoringModelField.BGColoringModeEnum) current, BGStyle.Editor_MiniPopup);
            // Nothing is written unless the user picked a different mode.
            if (current == (int) result) return;

            switch (result)
            {
                case BGColoringModelField.BGColoringModeEnum.NoColor:
                    // Null-conditional because the meta-level container may not exist, and then
                    // there is nothing to remove.
                    settings?.RemoveFieldSetting(currentField.Id);
                    break;
                case BGColoringModelField.BGColoringModeEnum.SolidColor:
                case BGColoringModelField.BGColoringModeEnum.EnumValueBased:
                case BGColoringModelField.BGColoringModeEnum.SingleRelationBased:
                case BGColoringModelField.BGColoringModeEnum.Code:
                case BGColoringModelField.BGColoringModeEnum.Graph:
                    // Both levels are created on demand: first the container for the field's meta,
                    // then the field's own entry.
                    settings = settings ?? BGColoringSettings.Model.EnsureFieldsSetting(currentField.MetaId);
                    fieldSetting = fieldSetting ?? settings.EnsureFieldSetting(currentField.Id);
                    switch (result)
                    {
                        case BGColoringModelField.BGColoringModeEnum.SolidColor:
                            fieldSetting.Mode = BGColoringModelField.BGColoringModeEnum.SolidColor;
                            // A new solid color starts as red with alpha 0.2. It is assigned even
                            // when switching from another mode, overwriting any stored color.
                            fieldSetting.Color = new Color(1, 0, 0, 0.2f);
                            break;
                        case BGColoringModelField.BGColoringModeEnum.EnumValueBased:
                        case BGColoringModelField.BGColoringModeEnum.SingleRelationBased:
                        case BGColoringModelField.BGColoringModeEnum.Code:
                        case BGColoringModelField.BGColoringModeEnum.Graph:
                            fieldSetting.Mode = result;
                            break;
                    }

                    break;
            }

            BGColoringSettings.MarkDirty();
            BGColoringWindow.InitAll();
        }

        public override void Gui()
        {
            if (currentField == null)
            {
                BGEditorUtility.Horizontal(()=>
                {
                    BGEditorUtility.Label(Resources.SelectAField);
                    GUILayout.FlexibleSpace();
                });
                return;
            }
            // The header row runs first, so a mode change made in its popup is picked up by the
            // lookups below in the same pass. If either level is null, the field has no coloring
            // and nothing else is drawn.
            BGEditorUtility.Horizontal(Gui0);
            var settings = BGColoringSettings.Model.GetFieldsSetting(currentField.MetaId);
            if (settings == null) return;
            var setting = settings.GetFieldSetting(currentField.Id);
            if (setting == null) return;
            ShowPriority(setting);
            switch (setting.Mode)
            {
                case BGColoringModelField.BGColoringModeEnum.SolidColor:
                    var newV = EditorGUILayout.ColorField(new GUIContent(Resources.ColorViaCode), setting.Color);
                    // Settings are marked dirty only when the picked color differs, not on every
                    // repaint.
                    if (setting.Color != newV)
                    {
                        setting.Color = newV;
                        BGColoringSettings.MarkDirty();
                    }
                    break;
                case BGColoringModelField.BGColoringModeEnum.EnumValueBased:
                    ShowEnumGui(setting, currentField.Meta);break;
                case BGColoringModelField.BGColoringModeEnum.SingleRelationBased:
                        ShowRelationGui(setting, currentField.Meta);
                        break;
                case BGColoringModelField.BGColoringModeEnum.Code:
                         ShowProviderGui(setting);break;
                case BGColoringModelField.BGColoringModeEnum.Graph:
                         ShowGraphGui(setting);break;
            }
        }

        private void OnSelect(BGMetaObject o)
        {
            // The tree lists entities as well as fields. Choosing an entity clears the selection
            // so that the prompt to pick a field is shown.
            if (!(o is BGField f))
            {
                currentField = null;
                return;
            }
            currentField = f;
        }

        private void Gui0()
        {
            BGEditorUtility.Label(currentField.FullName);
            Gui1();
            GUILayout.FlexibleSpace();
        }
    }
}
