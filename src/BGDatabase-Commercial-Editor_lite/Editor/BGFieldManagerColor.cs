/*
 * Draws an inline color picker in a table cell and writes the picked color back to the entity's
 * row. ShowEditor is static so that the nullable color editor can reuse the same drawing with its
 * own setter.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldColor
    /// </summary>
    public class BGFieldManagerColor:BGFieldManagerA
    {
        public override bool CanReceiveKeyboardFocus => false;

        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var colorField = (BGFieldColorContract) field;
            var value = colorField[entity.Index];

            ShowEditor(fieldContext, value, a =>
            {
                colorField[entity.Index] = a;
                context.SetLastUpdatedFieldId(field.Id);
            });
        }

        public static void ShowEditor(BGFieldViewContext fieldContext, Color value, Action<Color> setter)
        {
            // An empty label reserves the cell with the right border style. Its rect is shrunk by
            // 2 pixels on each side to host the color field, so a 100x20 cell gives a 96x16
            // picker.
            GUILayout.Label("", fieldContext.Last ? BGStyle.Cell : BGStyle.CellLB, fieldContext.Options);
            var rect = GUILayoutUtility.GetLastRect();
            var colorRect = new Rect(rect.x + 2, rect.y + 2, rect.width - 4, rect.height - 4);
            EditorGUI.BeginChangeCheck();
            var color = EditorGUI.ColorField(colorRect, value);
            if (EditorGUI.EndChangeCheck()) setter(color);
        }
    }
}
