using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Table column of fixed width with a button in each row that runs an action on the row</summary>
    public class BGButtonColumn<T> : BGTableView<T>.ColumnWithButton
    {
        public BGButtonColumn(string name, string text, Action<T> action, GUIStyle style, int width) : base(name, () => style, row => text, action)
        {
            GetWidth = () => width;
        }
    }
}
