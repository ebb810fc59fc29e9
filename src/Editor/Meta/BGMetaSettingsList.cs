/*
 * Shows a meta list configuration as two compact tabs: an editable table, and a JSON view of the
 * same configuration. The Model and Window setters forward to the table and JSON view, so the
 * owning settings popup can switch configurations without building this object again.
 */
using System;
using UnityEngine;
using layout=BansheeGz.BGDatabase.Editor.BGEditorUtility;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGMetaSettingsList : BGView
    {
        private readonly BGMetaListView.MetaTable listView;
        private readonly BGMetaSettingsTreeJsonView jsonView;
        private readonly BGTabbedViewCompact tabbedView;
        private BGMetaListModel model;

        /// <summary>
        /// Write-only; the popup is forwarded to the table view.
        /// </summary>
        public BGPopup Window {set => listView.Popup = value; }

        public BGMetaListModel Model
        {
            get => listView.Model;
            // The value must be non-null, because its inner configuration is handed on to the JSON
            // view as well.
            set
            {
                listView.Model = value;
                jsonView.Model = value.Model;
            }
        }

        public BGMetaSettingsList(Action update, BGMetaListViewModel activeModel)
        {
            var model = new BGMetaListModel(activeModel);
            // The height is derived from the popup width constant minus two minimum row heights,
            // which leaves room for the tab row.
            listView = new BGMetaListView.MetaTable(update, model)
            {
                //take max possible height minus min height of tabs
                HeightProvider = () => BGMetaListSettings.width - layout.MinRowHeight * 2
            };
            jsonView = new BGMetaSettingsTreeJsonView(activeModel);
            // Tab titles and views are paired by position: List with the table, Json with the JSON
            // view.
            tabbedView = new BGTabbedViewCompact(new[] {CommonList, MetaSettingsTreeTabJson}, new BGView[] {listView, jsonView})
            {
                ExpandHeight = true,
            };
        }
        

        public override void Gui()
        {
            tabbedView.Gui();
        }
    }
}
