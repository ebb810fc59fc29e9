// Stand-in for Unity's API: UnityEditor.GenericMenu, a context menu whose items are recorded; shown = UnityStandIn.Imgui.Menu, chosen by the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;

namespace UnityEditor
{
    public sealed class GenericMenu
    {
        public delegate void MenuFunction();

        public delegate void MenuFunction2(object userData);

        private readonly List<Item> items = new List<Item>();

        public void AddItem(GUIContent content, bool on, MenuFunction func)
        {
            // Unlike Unity, slashes in the text do not make submenus; the full path is kept as one
            // item.
            items.Add(new Item { Text = Imgui.TextOf(content), On = on, Enabled = true, Func = func });
        }

        public void AddItem(GUIContent content, bool on, MenuFunction2 func, object userData)
        {
            items.Add(new Item { Text = Imgui.TextOf(content), On = on, Enabled = true, Func2 = func, UserData = userData });
        }

        public void AddDisabledItem(GUIContent content)
        {
            AddDisabledItem(content, false);
        }

        public void AddDisabledItem(GUIContent content, bool on)
        {
            items.Add(new Item { Text = Imgui.TextOf(content), On = on });
        }

        public void AddSeparator(string path)
        {
            items.Add(new Item { Text = path, Separator = true });
        }

        public int GetItemCount()
        {
            return items.Count;
        }

        /// <summary>
        /// This only stores the menu for the host's DescribeMenu and Choose, whereas Unity pops it
        /// up at the mouse.
        /// </summary>
        public void ShowAsContext()
        {
            Imgui.Menu = this;
        }

        internal void Run(int index)
        {
            var item = items[index];
            if (!item.Enabled)
            {
                return;
            }
            if (item.Func != null)
            {
                item.Func();
            }
            else if (item.Func2 != null)
            {
                item.Func2(item.UserData);
            }
        }

        internal string Describe()
        {
            return string.Join("\n", items.Select((item, index) => index + ": " + item));
        }

        private sealed class Item
        {
            public string Text;
            public bool On;
            public bool Enabled;
            public bool Separator;
            public MenuFunction Func;
            public MenuFunction2 Func2;
            public object UserData;

            public override string ToString()
            {
                if (Separator)
                {
                    return "---- " + Text;
                }
                return (On ? "[x] " : "") + Text + (Enabled ? "" : " (disabled)");
            }
        }
    }
}
