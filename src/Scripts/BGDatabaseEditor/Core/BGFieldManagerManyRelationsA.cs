/*
 * Provides the editor-side manager for relation fields that can point at several tables. When a
 * field is added, AddHandlerRelation shows a dropdown of all tables sorted by name and passes the
 * chosen one to the subclass's NewField. For an existing field, the edit-settings action opens a
 * popup that draws subclass settings, the shared relation settings and a PopupRelatedTable
 * checklist. Ticks are kept in a local set and are written to the field only when the save button
 * is pressed. FindAvailableMetas is called again on each use, so the lists follow the repository's
 * current tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGFieldManagerManyRelationsA : BGFieldManagerA, BGFieldManagerA.PopupEditorI, BGFieldManagerWithButtonI
    {
        private BGButtonTextProviderI buttonTextProvider;

        public abstract BGField NewField(BGMetaEntity owner, string name, BGMetaEntity related);

        /// <summary>
        /// Sorting by name keeps the dropdown index from OnGui lined up with the list GetRelated
        /// rebuilds, because both build the list the same way.
        /// </summary>
        private static List<BGMetaEntity> FindAvailableMetas()
        {
            return BGRepo.I.FindMetas(null, null).OrderBy(m => m.Name).ToList();
        }

        public BGButtonTextProviderI ButtonTextProvider
        {
            protected get => buttonTextProvider;
            set => buttonTextProvider = value;
        }

        public override bool CanReceiveKeyboardFocus => false;

        public event Action<object, BGField, BGEntity> OnOpen;

        public void Open(BGField field, BGEntity entity)
        {
            OnOpen?.Invoke(this, field, entity);
        }

        public override AddHandler GetAddHandler()
        {
            return new AddHandlerRelation(this);
        }

        public override Action<BGField> GetEditSettings()
        {
            return EditSettingsGui;
        }

        /// <summary>
        /// called when popup opens. description/settings etc for relation type
        /// </summary>
        protected virtual void EditSettingsGui(BGManyTablesRelationI typed)
        {
        }

        #region protected stuff

        protected class AddHandlerRelation : AddHandler
        {
            protected readonly BGFieldManagerManyRelationsA manager;
            /// <summary>
            /// Index into the sorted table list; it starts at 0, so the first table by name is
            /// preselected.
            /// </summary>
            private int selected;

            public AddHandlerRelation(BGFieldManagerManyRelationsA manager)
            {
                this.manager = manager;
            }

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                selected = EditorGUILayout.Popup(loc.Get(loc.RelateMeta), selected, FindAvailableMetas().ConvertAll(m=>m.Name).ToArray(), BGStyle.Editor_MiniPopup);
                GUILayout.Label(loc.Get(loc.RelateMetaDescription), BGStyle.Attention);
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                var related = GetRelated();
                manager.NewField(meta, name, related);
            }

            protected BGMetaEntity GetRelated()
            {
                var list = FindAvailableMetas();
                // With no tables at all, this throws instead of indexing an empty list.
                if (list.Count == 0) throw new BGException(loc.Get(loc.NoMeta));
                return list[selected];
            }
        }

        private void EditSettingsGui(BGField c)
        {
            var field = (BGManyTablesRelationI) c;
            // Built once per opening, outside the draw callback, so the ticked set survives every
            // repaint of the popup.
            var popupTable = new PopupRelatedTable(field);

            //show popup
            BGPopup.Popup(loc.RelatedTables, 300f, 460f, popup =>
            {
                // popup.Close is only reachable inside the callback, so it is hooked on the first
                // draw, and a successful save can then close the popup.
                if (popupTable.OnClose == null) popupTable.OnClose = popup.Close;
                EditSettingsGui(field);

                BGFieldManagerRelationA.DrawRelationSettings(field);

                //popup gui here
                popupTable.Gui();
            });
        }

        private class PopupRelatedTable : BGTableView<BGMetaEntity>
        {
            public Action OnClose;
            private readonly BGManyTablesRelationI field;
            /// <summary>
            /// Working copy of the selection, changed by the checkbox column; the field's own list
            /// stays untouched until save.
            /// </summary>
            private readonly HashSet<BGMetaEntity> found;
            /// <summary>
            /// Width of the name column, kept here so a resize lasts across redraws.
            /// </summary>
            private float width = 200f;

            public PopupRelatedTable(BGManyTablesRelationI f) : base(loc.Relations, () => FindAvailableMetas())
            {
                field = f;
                found = new HashSet<BGMetaEntity>(f.RelatedMetas);


                UseScrollView = true;

                Add(new ColumnString(loc.Name, m => m.Name, null) {GetWidth = GetWidth, SetWidth = SetWidth}, -1);
                Add(new ColumnBool(loc.Selected, m => IsSelected(m), (m, v) => SetSelected(m, v)) {IsServiceColumn = true, GetWidth = () => 60f}, -1);
            }

            protected override void OnHeaderDraw()
            {
                // Distinct drops repeats before comparing sizes: related [A, A, B] becomes [A, B],
                // which matches a ticked set {A, B}.
                var added = field.RelatedMetas.Distinct().ToArray();
                //save button
                bool needSaveButton;
                // The selection counts as unchanged only when both hold the same tables and the
                // same count, and then the save button is disabled.
                var unchanged = added.All(found.Contains) && added.Length == found.Count;
                using (BGUsingEditor.DisableGUI(unchanged))
                {
                    needSaveButton = GUILayout.Button(loc.SaveSelection, unchanged ? BGStyle.Button : BGStyle.ButtonError, GUILayout.Width(100), GUILayout.Height(18));
                }
                if (!needSaveButton) return;
                // An empty selection is not saved; the RelateMetaWarn message is used instead.
                if (BGEditorUtility.ShowInfo(found.Count == 0, loc.RelateMetaWarn)) return;
                var toAdd = found.Except(added).ToArray();
                var toRemove = added.Except(found).ToArray();

                // Removing a table needs confirmation (SelectedWillReset), and cancelling leaves
                // the field as it was; adding tables alone needs none.
                if (toRemove.Length > 0 && !BGEditorUtility.Confirm(loc.SelectedWillReset)) return;
                foreach (var meta in toRemove) field.RemoveRelatedMeta(meta);
                foreach (var meta in toAdd) field.AddRelatedMeta(meta);
                // Closes the popup once the changes have been written to the field.
                OnClose?.Invoke();
            }

            private float GetWidth()
            {
                return width;
            }

            private void SetWidth(float f)
            {
                width = f;
            }

            private bool IsSelected(BGMetaEntity m)
            {
                return found.Contains(m);
            }

            private void SetSelected(BGMetaEntity m, bool v)
            {
                if (v) found.Add(m);
                else found.Remove(m);
            }
        }

        #endregion
    }
}
