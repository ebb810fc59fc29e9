/*
 * Color-list manager whose element editor follows three per-field options: eyedropper, alpha and
 * HDR. The options can be set before creation in the add handler, which copies them into the new
 * field. They can be edited later in a settings popup.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListColorAdvanced : BGFieldManagerListA<Color>
    {
        protected override Boolean UseCustomGui => true;


        protected override Boolean CustomGui(BGFieldViewContext context, BGEntity entity, BGField field, ListItemValue value)
        {
            var myField = (BGFieldListColorAdvanced) field;
            // The empty label reserves and styles the cell. The color field is drawn inside it
            // with a 2-pixel inset on each side, so a 100 by 20 cell gives a 96 by 16 rect.
            GUILayout.Label(BGMetaConst.Get().Editor_field_empty, context.Last ? BGStyle.Cell : BGStyle.CellLB, context.Options);
            var lastRect = GUILayoutUtility.GetLastRect();
            var rect = new Rect(lastRect.x + 2, lastRect.y + 2, lastRect.width - 4, lastRect.height - 4);

            //value
            EditorGUI.BeginChangeCheck();
            // The Hide flags are negated because ColorField takes flags that show the eyedropper
            // and alpha.
            var color = EditorGUI.ColorField(
                rect,
                new GUIContent(BGMetaConst.Get().Editor_field_empty),
                value.Value,
                !myField.HideEyedropper,
                !myField.HideAlpha,
                myField.Hdr
            );

            // Returns false unless the user changed the color in this pass.
            if (!EditorGUI.EndChangeCheck()) return false;

            // The whole list is written back through the setter so the field records the edit.
            var list = myField[entity.Index];
            list[value.Index] = color;
            myField[entity.Index] = list;
            return true;
        }

        public override Action<BGField> GetEditSettings()
        {
            return editSettings;
        }

        private static void editSettings(BGField b)
        {
            var field = (BGFieldListColorAdvanced) b;
            // Each toggle writes straight into the field on every GUI pass; there is no confirm
            // step.
            BGPopup.Popup(BGMetaConst.Get().Editor_EntityList_editSettings, 400, 100,
                popup =>
                {
                    field.HideEyedropper = GUILayout.Toggle(field.HideEyedropper, BGMetaConst.Get().Editor_field_color_editSettings_eyedropper, BGStyle.Editor_toggle);
                    field.HideAlpha = GUILayout.Toggle(field.HideAlpha, BGMetaConst.Get().Editor_field_color_editSettings_alpha, BGStyle.Editor_toggle);
                    field.Hdr = GUILayout.Toggle(field.Hdr, BGMetaConst.Get().Editor_field_color_editSettings_hdr, BGStyle.Editor_toggle);
                }
            );
        }


        public override BGFieldManagerA.AddHandler GetAddHandler() => new AddHandlerListColorAdvanced();

        private class AddHandlerListColorAdvanced : AddHandler
        {
            /// <summary>
            /// These keep the choices made in OnGui between GUI passes until AddField copies them
            /// into the new field.
            /// </summary>
            private bool hideEyedropperWhenInitial;
            private bool hideAlphaWhenInitial;
            private bool hdrWhenInitial;

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                hideEyedropperWhenInitial = GUILayout.Toggle(hideEyedropperWhenInitial, BGMetaConst.Get().Editor_field_color_editSettings_eyedropper, BGStyle.Editor_toggle);
                //hide when alpha
                hideAlphaWhenInitial = GUILayout.Toggle(hideAlphaWhenInitial, BGMetaConst.Get().Editor_field_color_editSettings_alpha, BGStyle.Editor_toggle);
                //hide when hdr
                hdrWhenInitial = GUILayout.Toggle(hdrWhenInitial, BGMetaConst.Get().Editor_field_color_editSettings_hdr, BGStyle.Editor_toggle);
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                var e = new BGFieldListColorAdvanced(meta, name) {HideEyedropper = hideEyedropperWhenInitial, HideAlpha = hideAlphaWhenInitial, Hdr = hdrWhenInitial};
            }
        }
    }
}
