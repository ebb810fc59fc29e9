/*
 * Shows every match of one table from a search summary, page by page, with a back button that asks
 * the owner to drop this view. It reads the summary's entity list through delegates, so both the
 * pager total and the rows on the current page follow whatever that list holds at draw time. The
 * search result creates it from a summary and discards it when the back button's callback fires.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSearchAnywhereMetaDetails
    {
        private readonly Action<BGSearchAnywhereMetaDetails> onSwitchRequest;
        private readonly BGSearchAnywhereMetaSummary summary;
        private readonly BGEntityListTable table;
        private readonly BGPager<BGEntity> pager;

        internal readonly BGMetaEntity meta;
        public BGSearchAnywhereMetaDetails(BGSearchAnywhereMetaSummary meta,
            Action<BGSearchAnywhereMetaDetails> onSwitchRequest,
            Action<Rect, BGEntity, BGField, BGEntityListTable.ColumnType> fieldDecorator,
            bool editable)
        {

            summary = meta;
            this.onSwitchRequest = onSwitchRequest;

            this.meta = summary.meta;
            // The total is read through a delegate on each call, so it is never a count fixed at
            // construction.
            pager = new BGPager<BGEntity>(() => summary.entities.Count);

            table = new BGEntityListTable(summary.meta, true, editable);
            table.FieldDecorator = fieldDecorator;
            // Each table refresh asks the pager for the current page of the summary's full match
            // list.
            table.Provider = ()=>pager.Filter(summary.entities);
            table.Provider();

            // With editing on, navigation goes through a per-row Nav button column; with it off,
            // selecting a row locates the entity.
            if (editable)
                BGSearchAnywhereMetaSummary.AddNavigateColumn(table);
            else
                table.OnSelect = BGSearchAnywhereMetaSummary.Locate;
        }

        public void Gui()
        {
            BGEditorUtility.Horizontal(() =>
            {
                if (BGEditorUtility.Button("<<",BGEditorUtility.Btn.Width110))
                    onSwitchRequest?.Invoke(this);

                GUILayout.Label(meta.Name, BGStyle.TableName);

                pager.Gui();

                GUILayout.FlexibleSpace();

            });

            table.Gui();

            GUILayout.FlexibleSpace();
        }
    }
}
