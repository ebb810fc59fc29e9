/*
 * Editor pane for a view meta, with id and name editing above four tabs for its fields, table
 * mappings, comment and inbound relations. Before drawing, Gui refreshes the captions of the
 * Fields, Views and Relations in tabs with live counts. The selected tab is remembered across
 * panes through a static field.
 */
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGViewPane : BGVerticalPane
    {
        /// <summary>
        /// Static, so every pane opens on the tab last chosen in any of them.
        /// </summary>
        private static int selectedTab;

        private readonly BGMetaView view;
        private readonly BGTabbedViewCompact tabs;
        private readonly BGTableMetaFields fields;

        private int nFields;
        private int nMapping;
        private int nDependedRelations;

        public BGViewPane(BGMetaView view)
        {
            // -1 differs from any non-negative count, so the first Gui call always writes the tab
            // captions.
            nFields = -1;
            nMapping = -1;
            nDependedRelations = -1;
            this.view = view;

            Add(new DefaultView(() =>
            {
                BGPaneMeta.ShowId(view);
                BGPaneMeta.EditMetaName(view);
            }));

            fields = new BGTableMetaFields(view.DelegateMeta, true);
            // These columns are removed by caption, and a caption that is not found is ignored.
            removeColumn(fields, "Type");
            removeColumn(fields, "Delegate");
            removeColumn(fields, "Default");
            removeColumn(fields, "Unique");
            fields.OnAdd = () => BGNewFieldManager.Open(view);

            tabs = new BGTabbedViewCompact(
                new[]
                {
                    "Fields",
                    "Views",
                    "Comments",
                    "Relations in"
                }, new BGView[]
                {
                    fields,
                    new BGViewMappingTable(view),
                    new DefaultView(defaultView),
                    new BGTableMetaRelationsIn(
                        () => view.RelationsInbound.Cast<BGObjectWithNameI>().ToList())
                }) {ExpandHeight = true};
            Add(tabs);
            tabs.SelectedTab = selectedTab;
            tabs.OnChange += () => selectedTab = tabs.SelectedTab;
        }

        private void defaultView()
        {
            BGEditorUtility.Horizontal(() =>
            {
                BGEditorUtility.Label("Comment:", 60);
                // The edited text is written back to view.Comment on every GUI pass, whether or
                // not it changed.
                view.Comment = EditorGUILayout.TextArea(view.Comment,
                    new GUIStyle(BGStyle.Editor_textArea) {stretchHeight = true, stretchWidth = true},
                    GUILayout.Height(42)

                );
            });
        }

        public override void Gui()
        {
            // Positions 0, 1 and 3 match the tab order, while the Comments tab at 2 keeps a fixed
            // caption.
            update(view.DelegateMeta.CountFields, ref nFields, "Fields ", 0);
            update(view.Mappings.MappingsCount, ref nMapping, "Views ", 1);
            update(view.RelationsInbound.Count, ref nDependedRelations, "Relations in ", 3);

            base.Gui();
        }

        private void update(int count, ref int countName, string text, int position)
        {
            // The caption is rebuilt only when the count changes; for example, 3 fields gives
            // "Fields (3)".
            if (count == countName) return;

            countName = count;
            tabs.Options[position].text = getName(text, countName);
        }

        private static void removeColumn(BGTableMetaFields view, string columnName)
        {
            var column = view.FindColumn(column1 => columnName.Equals(column1.Name));
            if (column != null) view.Delete(column);
        }

        private static string getName(string text, int count)
        {
            return text + "(" + count + ")";
        }
    }
}
