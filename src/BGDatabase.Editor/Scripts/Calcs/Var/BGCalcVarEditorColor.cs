using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general Color edit control.
    /// </summary>
    public class BGCalcVarEditorColor : BGCalcVarEditorA
    {
        public override int TypeCode => 27;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            var value = (Color)variable.Value;
            // The empty label only reserves a cell-styled layout slot. Its rect is read back so
            // the colour field can be drawn inside it.
            GUILayout.Label(string.Empty, BGStyle.Cell, ctx.Options);
            var cellRect = GUILayoutUtility.GetLastRect();

            // The field is inset 2 pixels on each side. A 100x20 cell at (10,10) gives a 96x16
            // field at (12,12).
            var rect = new Rect(cellRect.x + 2, cellRect.y + 2, cellRect.width - 4, cellRect.height - 4);

            variable.Value = EditorGUI.ColorField(rect, value);
        }
    }
}
