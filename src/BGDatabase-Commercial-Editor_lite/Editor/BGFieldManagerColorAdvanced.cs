/*
 * Edits colors for fields that carry their own display options: the cell's color picker shows the
 * eyedropper, alpha and HDR according to the field's HideEyedropper, HideAlpha and Hdr flags.
 * These three flags can be changed later through a settings popup. They can also be chosen when a
 * field is added, where a private handler keeps them until the field is created.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for ColorAdvanced
    /// </summary>
    public class BGFieldManagerColorAdvanced : BGFieldManagerA
    {
        public override bool CanReceiveKeyboardFocus => false;

        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var colorField = (BGFieldColorAdvanced) field;
            var value = colorField[entity.Index];

            GUILayout.Label("", fieldContext.Last ? BGStyle.Cell : BGStyle.CellLB, fieldContext.Options);
            var rect = GUILayoutUtility.GetLastRect();
            var colorRect = new Rect(rect.x + 2, rect.y + 2, rect.width - 4, rect.height - 4);

            EditorGUI.BeginChangeCheck();
            // The flags are stored as "hide" values, so eyedropper and alpha are negated to get
            // the "show" arguments, while Hdr passes straight through.
            var color = EditorGUI.ColorField(colorRect, new GUIContent(""), value, !colorField.HideEyedropper, !colorField.HideAlpha, colorField.Hdr);
            // Nothing is written and no field id is recorded unless the user actually changed the
            // color this frame.
            if (!EditorGUI.EndChangeCheck()) return;

            colorField[entity.Index] = color;
            context.SetLastUpdatedFieldId(field.Id);
        }

        public override Action<BGField> GetEditSettings()
        {
            // The popup draws the toggles straight into the field's properties, so each click
            // takes effect at once with no apply step.
            return a => BGPopup.Popup(
                BGL10n.Get<BGFieldManagerColorAdvanced>(BGL10n.Keys.c2301),
                400, 100, b => {
                    var field = (BGFieldColorAdvanced) a;
                    field.HideEyedropper = GUILayout.Toggle(field.HideEyedropper, BGL10n.Get<BGFieldManagerColorAdvanced>(BGL10n.Keys.c2302), BGStyle.Editor_toggle);
                    field.HideAlpha = GUILayout.Toggle(field.HideAlpha, BGL10n.Get<BGFieldManagerColorAdvanced>(BGL10n.Keys.c2303), BGStyle.Editor_toggle);
                    field.Hdr = GUILayout.Toggle(field.Hdr, BGL10n.Get<BGFieldManagerColorAdvanced>(BGL10n.Keys.c2304), BGStyle.Editor_toggle);
                }
            );
        }

        public override AddHandler GetAddHandler()
        {
            return new ColorAddHandler();
        }

        private class ColorAddHandler:AddHandler
        {
            /// <summary>
            /// These flags persist in the handler between OnGui calls and start false, so a new
            /// field shows the eyedropper and alpha and is not HDR unless toggled.
            /// </summary>
            private bool hideEyedropper;
            private bool hideAlpha;
            private bool hdr;

            public override void OnGui(BGMetaEntity meta, System.Type fieldType)
            {
                hideEyedropper = GUILayout.Toggle(hideEyedropper, BGL10n.Get<BGFieldManagerColorAdvanced>(BGL10n.Keys.c2302), BGStyle.Editor_toggle);
                hideAlpha = GUILayout.Toggle(hideAlpha, BGL10n.Get<BGFieldManagerColorAdvanced>(BGL10n.Keys.c2303), BGStyle.Editor_toggle);
                hdr = GUILayout.Toggle(hdr, BGL10n.Get<BGFieldManagerColorAdvanced>(BGL10n.Keys.c2304), BGStyle.Editor_toggle);
            }

            public override void AddField(BGMetaEntity meta, string name, System.Type fieldType)
            {
                BGFieldColorAdvanced field=new BGFieldColorAdvanced(meta,name);
                field.HideEyedropper = hideEyedropper;
                field.HideAlpha = hideAlpha;
                field.Hdr = hdr;
            }
        }
    }
}
