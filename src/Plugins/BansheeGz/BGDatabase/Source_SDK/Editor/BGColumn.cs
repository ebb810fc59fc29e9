using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Read-only table column showing a value of each row; its width is kept by the given getter/setter</summary>
    public class BGColumn<T> : BGTableView<T>.Column
    {
        public BGColumn(string name, Func<T, object> valueProvider, Func<float> getWidth, Action<float> setWidth) : base(name)
        {
            GetWidth = getWidth;
            SetWidth = setWidth;
            Gui = (row, context) => GUILayout.Label(valueProvider(row)?.ToString() ?? "", context.Last ? BGStyle.Cell : BGStyle.CellLB, context.Options);
        }
    }
}
