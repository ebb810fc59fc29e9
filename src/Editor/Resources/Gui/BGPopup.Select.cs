using System;
using System.Collections.Generic;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Drop-down of values drawn in the current row</summary>
    public static class BGPopup<TV, TI> where TI : BGItemAny<TV>, new()
    {
        /// <summary>Draws the drop-down; when the user chooses another value, passes it to onSelect and returns it, otherwise returns null</summary>
        public static TI DrowSelectPopup(List<TV> values, Action<TV> onSelect, Func<TV> current, Func<List<TV>, int> indexOf)
        {
            var index = indexOf != null ? indexOf(values) : values.IndexOf(current());
            var newIndex = EditorGUILayout.Popup(index, values.ConvertAll(value => value?.ToString() ?? "").ToArray(), BGStyle.Editor_MiniPopup);
            if (newIndex == index || newIndex < 0 || newIndex >= values.Count) return null;
            var chosen = values[newIndex];
            onSelect?.Invoke(chosen);
            return new TI {Value = chosen};
        }
    }
}
