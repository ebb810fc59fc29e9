/*
 * Table listing every meta in the repository, showing whether each is mapped into one view and
 * what its mapping status is. Rows come from a provider that re-reads the metas each time and can
 * sort them by name. That choice is toggled from the "..." menu and kept in editor preferences.
 * Unmapping a table that still has related entities asks for confirmation first.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGViewMappingTable : BGTableView<BGMetaEntity>
    {
        /// <summary>
        /// Widths of the Mapped and Status columns live only in this instance, starting at 60 and
        /// 400; the name column width is stored in editor settings.
        /// </summary>
        private float columnWidth;
        private float columnWidth2;
        private bool sortAlpha;

        public BGViewMappingTable(BGMetaView view) : base(null)
        {
            columnWidth = 60;
            columnWidth2 = 400;

            Provider = () =>
            {
                var metas = BGRepo.I.FindMetas();
                if (sortAlpha)
                    metas.Sort((meta1, meta2) => string.CompareOrdinal(meta1.Name, meta2.Name));
                return metas;
            };
            UseScrollView = true;
            sortAlpha = BGEditorPrefs.ViewTablesSortAlpha;
            onAddStyle = BGStyle.Settings;
            onAddContent = new GUIContent("...", "More");
            OnAdd = () =>
            {
                var menu = new GenericMenu();
                menu.AddItem(new GUIContent("Sort by name"), sortAlpha, () =>
                {
                    sortAlpha = !sortAlpha;
                    BGEditorPrefs.ViewTablesSortAlpha = sortAlpha;
                });
                menu.ShowAsContext();
            };

            Add(new ColumnString("Entity", meta => meta.Name)
            {
                GetWidth = () => BGSettingsEditor.Model.ViewTableNameWidth,
                SetWidth = f =>
                {
                    // The width is truncated to int when stored, so 120.7 becomes 120.
                    BGSettingsEditor.Model.ViewTableNameWidth = (int) f;
                    BGSettingsEditor.FireChange();
                },
            }, -1);

            //mapped
            Add(new ColumnBool("Mapped",
                meta => view.Mappings.IsIncluded(meta.Id),
                (meta, val) =>
                {
                    if (val)
                    {
                        //add
                        view.Mappings.Add(meta.Id);
                        return;
                    }

                    // The mapping is removed right away only when no related entities exist;
                    // otherwise, declining the dialog leaves it in place.
                    var cnt = view.CountRelatedEntities(meta.Id);
                    if (cnt == 0)
                    {
                        view.Mappings.Remove(meta.Id);
                        return;
                    }

                    if (!BGEditorUtility.Confirm(string.Format(
                        "This table has {0} references to other tables.\nIf you remove it, you would loose these references. \nConfirm?",
                        cnt,
                        meta.Name))) return;
                    view.Mappings.Remove(meta.Id);
                })
            {
                GetWidth = () => columnWidth,
                SetWidth = f => columnWidth = f
            }, -1);
            //status
            Add(new ColumnString("Status", meta =>
            {
                if (!view.Mappings.IsIncluded(meta.Id)) return "Not mapped";
                // CheckStatus reports problems by throwing, and the exception message becomes the
                // cell text.
                try
                {
                    view.Mappings.CheckStatus(meta);
                    return "Ok";
                }
                catch (Exception e)
                {
                    return "Error: " + e.Message;
                }
            })
            {
                GetWidth = () => columnWidth2,
                SetWidth = f => columnWidth2 = f
            }, -1);
        }
    }
}
