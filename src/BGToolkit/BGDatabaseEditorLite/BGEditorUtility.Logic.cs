using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public static partial class BGEditorUtility
    {
        /// <summary>Size of a text drawn as a table header (header=true) or as a label</summary>
        public static Vector2 GetContentSize(string text, bool header)
        {
            return (header ? BGStyle.CellHeader : BGStyle.Editor_label).CalcSize(new GUIContent(text));
        }

        /// <summary>A button running the action when pressed</summary>
        public static void Button(string message, Action action)
        {
            if (Button(message)) action();
        }

        /// <summary>Adds the menu items which support the target, after a separator if asked</summary>
        public static void AddMenuItems<T, TK>(GenericMenu menu, bool addSeparator, List<T> items, TK target) where T : BGMenuItemI<TK>
        {
            var supported = items.FindAll(item => item.IsSupported(target));
            if (supported.Count == 0) return;
            if (addSeparator) menu.AddSeparator("");
            foreach (var item in supported)
            {
                var content = new GUIContent(item.GetMenuName(target));
                if (item.IsDisabled(target)) menu.AddDisabledItem(content);
                else menu.AddItem(content, item.IsOn(target), () => item.Run(target));
            }
        }
    }
}
