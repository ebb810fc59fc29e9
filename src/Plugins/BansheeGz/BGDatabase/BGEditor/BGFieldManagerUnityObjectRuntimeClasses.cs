/*
 * Lets the user pick a concrete, non-generic UnityEngine.Object type that is not a Component from
 * a filterable popup list, and passes the chosen Type to a setter. Show builds the sorted list and
 * finds the previous selection by full name. It then wires the list's selection so that it calls
 * the setter and closes the popup.
 */
using System;
using System.Linq;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerUnityObjectRuntimeClasses
    {
        private const int Height = 600;

        public static void Show(Action<Type> setter, string selected)
        {
            var derivedTypes = BGEditorUtility.GetRuntimeTypes(c =>
                    c.IsClass && !c.IsAbstract && typeof(Object).IsAssignableFrom(c) && !c.IsGenericType
                    && !typeof(Component).IsAssignableFrom(c))
                .Select(c => Tuple.Create(c.FullName, c)).ToList();

            // Ordinal comparison keeps the order by full name independent of culture.
            derivedTypes.Sort((c, d) => string.CompareOrdinal(c.Item1, d.Item1));
            // An empty or unmatched name leaves nothing preselected, because Find returns null
            // when no entry matches.
            var tuple = string.IsNullOrEmpty(selected)
                ? null
                : derivedTypes.Find(c => string.Equals(c.Item1, selected, StringComparison.Ordinal));

            var listView = new TypeListView(derivedTypes, tuple);
            BGPopup2.Popup(BGL.Template37, 400, Height,
                popup =>
                {
                    // The popup callback can run repeatedly, so the null check attaches the
                    // selection handler only once.
                    if (listView.OnSelect == null)
                        listView.OnSelect = c =>
                        {
                            setter(c.Item2);
                            popup.Close();
                        };
                    listView.Gui();
                });
        }

        private partial class TypeListView : BGListView<Tuple<string, Type>>
        {
            private string _filter;
            private BGTableFocusController.TransferFocus _transferFocus;

            public override void Gui()
            {
                using (BGUsingEditor.LabelWidth(100))
                {
                    _transferFocus.Start();
                    _filter = EditorGUILayout.TextField(BGL.Template6, _filter, BGStyle.Editor_textField);
                    _transferFocus.End();
                }

                base.Gui();
            }
        }
    }
}
