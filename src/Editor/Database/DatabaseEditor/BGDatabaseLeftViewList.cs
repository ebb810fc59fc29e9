/*
 * Wraps the BGListViewMeta list of metas used for the database editor's left pane. A list
 * selection is forwarded to onSelect with the chosen item's meta, or null when there is no item.
 * Select navigates to a meta only if the list contains it. Reset reports the selected id through
 * setRight before clearing the list. To and From save and restore the selected meta id through
 * BGRepoGuiState.
 */
namespace BansheeGz.BGDatabase.Editor
{
    using System;
    using UnityEngine;

    //--------------------------------------------------------------------
    public class BGDatabaseLeftViewList
    {
        private readonly BGListViewMeta listViewMeta;
        private readonly Func<BGMetaEntity> currentMetaProvider;
        private readonly Action<BGId> setRight;

        //----------------------------------------------------------------
        public BGView List => listViewMeta;

        //----------------------------------------------------------------
        public BGDatabaseLeftViewList(Action update, Action<BGMetaEntity> onSelect, Func<BGMetaEntity> currentMetaProvider, Action<BGId> setRight, Func<BGMetaListViewModel> viewModelProvider)
        {
            // itemModel can be null, and then onSelect receives null.
            listViewMeta = new BGListViewMeta(update, viewModelProvider)
            {
                OnSelect = itemModel => onSelect(itemModel?.Meta)
            };

            this.currentMetaProvider = currentMetaProvider;

            this.setRight = setRight;
        }

        //----------------------------------------------------------------
        public void Calculate()
        {
            listViewMeta.Calculate();
        }

        //----------------------------------------------------------------
        public bool Select(BGMetaEntity metaToSelect)
        {
            // Separator models are skipped; every other model is compared by meta id, so
            // metaToSelect must not be null. A meta missing from the list returns false and leaves
            // the selection unchanged.
            if (listViewMeta.Provider().FindIndex(model => !model.IsSeparator && model.Meta.Id == metaToSelect.Id) == -1)
                return false;

            try
            {
                var selectedMeta = listViewMeta.Selected;
                // When the target is both the list's selection and the caller's current meta,
                // IgnoreNavigation is raised for this Navigate call. The finally block clears it
                // in every case, including when Navigate throws.
                if (Equals(metaToSelect, selectedMeta?.Meta) && (object) currentMetaProvider() == selectedMeta?.Meta)
                    BGEntityNavigation.IgnoreNavigation = true;

                // An ExitGUIException from Navigate is swallowed, so Select still returns true.
                listViewMeta.Navigate(metaToSelect);
            }
            catch (ExitGUIException)
            {
            }
            finally
            {
                BGEntityNavigation.IgnoreNavigation = false;
            }

            return true;
        }

        //----------------------------------------------------------------
        public void Reset()
        {
            if (listViewMeta == null)
                return;

            // The selected id is passed to setRight before Reset clears the selection.
            if (listViewMeta.Selected != null)
                setRight(listViewMeta.Selected.Id);

            listViewMeta.Reset();
        }

        //----------------------------------------------------------------
        public void To(BGRepoGuiState state)
        {
            if (listViewMeta == null)
                return;


            // Stores null when nothing is selected.
            state.DatabaseCurrentMetaId = listViewMeta.Selected != null ? listViewMeta.Selected.Id.ToString() : null;
        }

        //----------------------------------------------------------------
        public void From(BGRepoGuiState state)
        {
            if (listViewMeta == null)
                return;

            var id = state.GetId(state.DatabaseCurrentMetaId);
            try
            {
                // An empty id, or an id with no matching model, leaves the current selection
                // unchanged.
                if (!id.IsEmpty)
                {
                    var meta = listViewMeta.FindMetaModel(id);
                    if (meta != null)
                        listViewMeta.Selected = meta;
                }
            }
            catch (ExitGUIException)
            {
            }
        }
    }
}
