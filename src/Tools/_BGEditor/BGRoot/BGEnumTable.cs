/*
 * Draws the enum table inside a popup, then resizes the popup so its width fits the name column
 * plus the button space and a 10-unit margin, keeping the current height.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGEnumTable : BGTableView<Enum>
    {
        private float buttonWidth;
        private const float ButtonSpace = 40;
        private Type enumType;
        private readonly List<Enum> empty = new List<Enum>();

        private readonly ColumnString columnName;

        public void Gui(BGPopup popup)
        {
            var rect = popup.position;
            var lastSize = new Vector2(rect.width, rect.height);
            var needWidth = columnName.GetWidth() + ButtonSpace + 10;
            Gui();
            // A width within 0.1 of the target counts as fitted; otherwise min and max sizes are
            // both set to it, which locks the popup at that size.
            if (Math.Abs(lastSize.x - needWidth) <= 0.1) return;

            lastSize.x = needWidth;
            popup.maxSize = lastSize;
            popup.minSize = popup.maxSize;
        }
    }
}
