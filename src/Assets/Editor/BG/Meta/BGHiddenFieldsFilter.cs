/*
 * Lets the user pick which data columns of a table the rows table hides, keeping the hidden column
 * ids per table id in the editor settings model. The constructor prunes stale ids through Flush.
 * Gui draws a Show all button and one toggle per column, writes each change to the model at once
 * and calls OnChange.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Chooses the columns (fields, reverse relations) the rows table of a table does not show</summary>
    public class BGHiddenFieldsFilter
    {
        private const string Description = "Unchecked columns are not shown in the rows table";
        private const string ShowAll = "Show all";

        private readonly BGMetaEntity meta;
        private readonly BGScrollView scrollView = new BGScrollView();

        public Action OnChange { get; set; }

        public bool On => !BGUtil.IsEmpty(BGSettingsEditor.Model.GetHiddenFieldsList(meta.Id));

        public BGHiddenFieldsFilter(BGMetaEntity meta)
        {
            this.meta = meta;
            // Passing false leaves service column ids out of the known set, so any service column
            // ids in this list are removed.
            Flush(meta, BGSettingsEditor.Model.GetHiddenFieldsList(meta.Id), false);
        }

        /// <summary>Removes from the list the ids of columns the table no longer has</summary>
        public static void Flush(BGMetaEntity meta, List<string> columnIds, bool withServiceColumns)
        {
            if (BGUtil.IsEmpty(columnIds)) return;
            var columns = new HashSet<string>(BGEntityColumnReference.DataColumns(meta).ConvertAll(column => column.ColumnId));
            if (withServiceColumns)
            {
                columns.UnionWith(new[]
                {
                    BGEntitiesServiceColumn.Id, BGEntitiesServiceColumn.Name, BGEntitiesServiceColumn.Row, BGEntitiesServiceColumn.Column,
                    BGEntitiesServiceColumn.Component, BGEntitiesServiceColumn.ExtractedColumns
                });
            }

            // RemoveAll edits the caller's list in place; for example, [f1, gone] with only f1
            // present loses gone, and FireChange runs because one id was removed.
            if (columnIds.RemoveAll(id => !columns.Contains(id)) > 0) BGSettingsEditor.FireChange();
        }

        public void Gui()
        {
            BGEditorUtility.HelpBox(Description, MessageType.Info);
            var hidden = BGSettingsEditor.Model.GetHiddenFieldsList(meta.Id);
            using (BGUsingEditor.DisableGUI(BGUtil.IsEmpty(hidden)))
            {
                if (BGEditorUtility.Button(ShowAll))
                {
                    // A copy is iterated because RemoveHiddenField may change the list that hidden
                    // refers to, which would break the foreach.
                    foreach (var id in new List<string>(hidden)) BGSettingsEditor.Model.RemoveHiddenField(meta.Id, id);
                    OnChange?.Invoke();
                }
            }

            scrollView.Gui(() =>
            {
                foreach (var column in BGEntityColumnReference.DataColumns(meta))
                {
                    var visible = hidden == null || !hidden.Contains(column.ColumnId);
                    // The toggle returns the new state; when it matches the old one nothing
                    // changed and the next column is drawn.
                    if (GUILayout.Toggle(visible, column.Name, BGStyle.Editor_toggle) == visible) continue;
                    if (visible) BGSettingsEditor.Model.AddHiddenField(meta.Id, column.ColumnId);
                    else BGSettingsEditor.Model.RemoveHiddenField(meta.Id, column.ColumnId);
                    OnChange?.Invoke();
                    GUIUtility.ExitGUI();
                }
            }, false, false);
        }
    }
}
