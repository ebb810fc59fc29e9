/*
 * Builds a table column from optional delegates; with no buttonProvider each row shows the
 * valueProvider text, otherwise a text-less button with a tooltip that runs onLeftClick when
 * pressed.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Table column described by its parts: either a text value, or a button (style, tooltip, click action, disabled check)</summary>
    public class BGColumnAspect<T> : BGTableView<T>.Column
    {
        public BGColumnAspect(string name, Func<T, string> valueProvider = null, Func<float> widthProvider = null, Func<GUIStyle> buttonProvider = null,
            Func<T, string> buttonToolTipProvider = null, Func<float> minWidthProvider = null, Action<T> onLeftClick = null, Func<T, bool> disableCheck = null) : base(name)
        {
            // Width comes from widthProvider, else from minWidthProvider; if neither is given,
            // GetWidth stays null.
            GetWidth = widthProvider ?? minWidthProvider;
            if (disableCheck != null) IsDisabled = row => disableCheck(row);
            Gui = (row, context) =>
            {
                if (buttonProvider == null)
                {
                    // A null provider or a null result shows an empty cell; the last column uses
                    // BGStyle.Cell instead of CellLB.
                    GUILayout.Label(valueProvider?.Invoke(row) ?? "", context.Last ? BGStyle.Cell : BGStyle.CellLB, context.Options);
                    return;
                }

                var content = new GUIContent("", buttonToolTipProvider?.Invoke(row));
                if (GUILayout.Button(content, buttonProvider(), context.Options)) onLeftClick?.Invoke(row);
            };
        }
    }
}
