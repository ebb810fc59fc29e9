/*
 * Collects the entities of one table that matched a search and draws them as a compact table of at
 * most three rows. When there are more matches, a button fires a callback that lets the search
 * result open a full, paged details view over this same entity list. The class also holds the
 * static helpers, shared with that details view, that bring the repo window forward and select a
 * given entity in it. Those helpers run either on a row selection or from a per-row Nav button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSearchAnywhereMetaSummary
    {
        /// <summary>
        /// Maximum rows in the summary table: with 5 matches, 3 rows are drawn and the button
        /// reports all 5.
        /// </summary>
        private const int resultLimit = 3;

        internal readonly BGMetaEntity meta;
        private readonly BGEntityListTable table;
        private readonly Action<BGSearchAnywhereMetaSummary> onSwitchRequest;
        /// <summary>
        /// All matches in the order they were found; the details view pages over this same list.
        /// </summary>
        internal readonly List<BGEntity> entities = new List<BGEntity>();
        /// <summary>
        /// Reused buffer for the truncated row list, filled anew on each provider call.
        /// </summary>
        internal readonly List<BGEntity> cache = new List<BGEntity>();

        public BGSearchAnywhereMetaSummary(BGMetaEntity meta,
            Action<BGSearchAnywhereMetaSummary> onSwitchRequest,
            Action<Rect, BGEntity, BGField, BGEntityListTable.ColumnType> fieldDecorator,
            bool editingEnabled)
        {
            this.onSwitchRequest = onSwitchRequest;

            this.meta = meta;
            table = new BGEntityListTable(meta, true, editingEnabled);
            table.FieldDecorator = fieldDecorator;
            table.Provider = Provider;
            table.UseScrollView = false;

            if (editingEnabled)
                AddNavigateColumn(table);
            else
                table.OnSelect = Locate;
        }

        /// <summary>
        /// False once the table or any matched entity is deleted, which makes the search result
        /// re-run its last search.
        /// </summary>
        public bool IsValid
        {
            get { return !meta.IsDeleted && entities.All(b => !b.IsDeleted); }
        }

        private List<BGEntity> Provider()
        {
            // Up to the limit the full list is returned as is; above it, only the first three are
            // copied into the cache, so the table never sees more than three rows.
            if (entities.Count <= resultLimit) return entities;
            cache.Clear();
            cache.AddRange(entities.GetRange(0, resultLimit));
            return cache;
        }

        public void Add(BGEntity entity)
        {
            entities.Add(entity);
        }

        public void Gui()
        {
            BGEditorUtility.Horizontal(() =>
            {
                GUILayout.Label(meta.Name, BGStyle.TableName);

                if (entities.Count > resultLimit)
                    if (GUILayout.Button(
                        string.Format("Click to see all {1} matches found", resultLimit, entities.Count),
                        BGStyle.ButtonError)) onSwitchRequest?.Invoke(this);

                GUILayout.FlexibleSpace();
            });

            table.Gui();
        }

        public static void Locate(BGEntity entity)
        {
            // When the repo window is closed it is opened and navigation is queued with a delay of
            // 5; this method then returns without navigating itself.
            if (!BGRepoWindow.Active)
            {
                BGRepoWindow.Open();
                //delay allows tab switching to initialize pane
                BGEditorUtility.InvokeDelayed(5, () => Navigate(entity));
                return;
            }

            // An already open repo window is only focused, and navigation happens at once.
            BGRepoWindow.Instance.Focus();

            Navigate(entity);
        }

        private static void Navigate(BGEntity entity)
        {
            BGEntityNavigation.RowPointer pointer;

            //nested
            if (entity.Meta is BGMetaNestedContract nested)
            {
                var owner = nested.OwnerRelation[entity.Index];
                pointer = new BGEntityNavigation.NestedPointer(entity.MetaId, owner?.Id ?? BGId.Empty) {EntityId = entity.Id};
            }
            //not nested
            else
            {
                pointer = new BGEntityNavigation.RowPointer(entity.MetaId, entity.Id);
            }

            // Tab 0 is selected before the pointer is handed to the database pane.
            BGRepoWindow.Instance.TabbedView.SelectedTab = 0;
            BGRepoWindow.Instance.TabbedView.PaneDatabase.Select(pointer);
        }

        public static void AddNavigateColumn(BGTableView<BGEntity> table)
        {
            table.Add(
                new BGTableView<BGEntity>.Column("Nav")
                {
                    Gui = (b, c) =>
                    {
                        // Each row gets its own button; pressing it locates that row's entity the
                        // same way a read-only row selection does.
                        if (GUILayout.Button("Nav",BGStyle.CellButtonLB, c.Options))
                            Locate(b);

                    },
                    GetWidth = () => 70 //because it is a button? OK! - this forces same width
                });
        }
    }
}
