/*
 * Manages a selection of one meta entity's fields in the editor's fields table, stored by id in
 * the inherited selected collection and mapped back to fields on demand. Gui draws the selected
 * count with move up, move down, tools and deselect buttons. The tools menu either opens the field
 * type change window or deletes the selection. The deselect button opens a popup that adds or
 * removes fields in bulk against three sets: all meta fields, the table provider's fields and the
 * filtered fields. After a deletion, forceRefresh makes the next Gui call throw
 * MetaStructureChanged before drawing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldTableSelection : BGTableSelection
    {
        private readonly BGMetaEntity meta;
        private readonly BGTableMetaFields table;

        private readonly GUIContent contentLabelSelected = new GUIContent(va.apa.JK(), va.apa.kJ());
        private readonly GUIContent contentTools = new GUIContent(va.apa.K(), va.apa.kj());
        private readonly GUIContent contentDeselect = new GUIContent(va.apa.K(), va.apa.JB());
        private readonly GUIContent contentMoveSelectedUp = new GUIContent(va.apa.K(), va.apa.kK());
        private readonly GUIContent contentMoveSelectedDown = new GUIContent(va.apa.K(), va.apa.kk());

        private bool forceRefresh;

        /// <summary>
        /// Builds a new list on every access by resolving each stored id through GetField, in the
        /// enumeration order of the selection collection.
        /// </summary>
        private List<BGField> Selected
        {
            get
            {
                return selected.Select(GetField).ToList();
            }
        }

        public BGFieldTableSelection(BGMetaEntity meta, BGTableMetaFields table)
        {
            this.meta = meta;
            this.table = table;
        }

        public void Gui()
        {
            if (forceRefresh)
            {
                // The flag is cleared before the throw, so only one Gui pass is aborted and the
                // following pass draws normally.
                forceRefresh = false;
                throw new BGMetaManagerA.MetaStructureChanged();
            }


            GUILayout.Label(contentLabelSelected, BGStyle.Editor_label);
            GUILayout.Label(selected.Count.ToString(), BGStyle.Editor_label);
            var list = BGEditorUtility.OptionsToolBarButton;
            // Moving and the tools menu need a non-empty selection, but deselect stays enabled
            // because its popup can also add fields.
            using (BGUsingEditor.DisableGUI(selected.Count == 0))
            {
                if (GUILayout.Button(contentMoveSelectedUp, BGStyle.ButtonMoveUp, list)) MoveSelected(true);
                if (GUILayout.Button(contentMoveSelectedDown, BGStyle.ButtonMoveDown, list)) MoveSelected(false);
                if (GUILayout.Button(contentTools, BGStyle.Tools, list)) ShowDropDown();

            }

            if (GUILayout.Button(contentDeselect, BGStyle.ButtonDeselect, list)) DeselectAllButton();


        }

        private void ShowDropDown()
        {
            var menu = new GenericMenu();

            menu.AddItem(new GUIContent(va.apa.kL()), false, ChangeFieldType);
            menu.AddItem(new GUIContent(va.apa.kl()), false, DeleteButtonPressed);
            menu.ShowAsContext();
        }

        private void MoveSelected(bool up)
        {
            // Move drives the reordering through three callbacks: an id-to-indexable lookup, the
            // total field count and a swap of two positions. The window repaints only when Move
            // returns true.
            if (!Move(up, GetIndexable, GetOutOf, MoveField)) return;

            BGRepoWindow.RepaintInstance();
        }


        private void DeselectAllButton()
        {
            var metaFields = meta.FindFields();
            var countMeta = metaFields.Count;
            var fields = this.Selected;
            var providedFields = table.Provider();
            var countProvided = providedFields.Count;

            // This is a copy of the meta fields, so filtering never alters metaFields. With the
            // filter off, allFields holds the same fields as metaFields.
            var allFields = new List<BGField>(metaFields);
            if (table.FilterEnabled) allFields = table.Filter(allFields);

            // Except and Intersect work as set operations against the current selection. For
            // example, with 5 meta fields, 2 selected, and a provider returning 3 fields of which
            // 1 is selected, the counts are notSelectedMeta 3, notSelectedProvided 2 and
            // selectedProvided 1.
            var notSelectedMeta = metaFields.Except(fields).ToList();
            var notSelectedProvided = providedFields.Except(fields).ToList();
            var notSelectedFiltered = allFields.Except(fields).ToList();
            var selectedAll = fields.ToList();
            var selectedProvided = fields.Intersect(providedFields).ToList();
            var selectedFiltered = fields.Intersect(allFields).ToList();


            // The popup's lambdas capture the lists computed above, so every button acts on the
            // state at the moment the popup opened, not on later changes.
            BGPopup.Popup(va.apa.Jb(), 500, 150, popup => BGEditorUtility.UniformStyle(() =>
            {
                BGEditorUtility.Horizontal(BGStyle.Pane, () =>
                {
                    BGEditorUtility.Label(va.apa.nY() + fields.Count + va.apa.ny() + (countMeta - fields.Count) +
                                          va.apa.nZ() + allFields.Count);

                    GUILayout.FlexibleSpace();

                    if (BGEditorUtility.Button(va.apa.nz(), 60))
                    {
                        // Clearing and then adding the previously unselected fields inverts the
                        // selection: with 5 fields and 2 selected, the result is the other 3.
                        selected.Clear();
                        Add(notSelectedMeta);
                        popup.Close();
                    }
                });


                BGEditorUtility.TabPanel(va.apa.CG(), () => { BGEditorUtility.Horizontal(delegate
                {

                    // Each add button is disabled when its candidate list is empty, and each
                    // closes the popup after applying its change.
                    using (BGUsingEditor.DisableGUI(notSelectedMeta.Count == 0))
                    {
                        if (BGEditorUtility.Button(va.apa.OA() + countMeta + va.apa.Oa() + notSelectedMeta.Count + va.apa.Ik(), 0))
                        {
                            Add(notSelectedMeta);
                            popup.Close();
                        }
                    }


                    using (BGUsingEditor.DisableGUI(notSelectedProvided.Count == 0))
                    {
                        if (BGEditorUtility.Button(va.apa.OB() + countProvided + va.apa.Oa() + notSelectedProvided.Count + va.apa.Ik(), 0))
                        {
                            Add(notSelectedProvided);
                            popup.Close();
                        }
                    }


                    using (BGUsingEditor.DisableGUI(notSelectedFiltered.Count == 0))
                    {
                        if (BGEditorUtility.Button(va.apa.Ob() + allFields.Count + va.apa.Oa() + notSelectedFiltered.Count + va.apa.Ik()
                            ,
                            0))
                        {
                            Add(notSelectedFiltered);
                            popup.Close();
                        }
                    }
                }); });


                BGEditorUtility.TabPanel(va.apa.nx(), () => { BGEditorUtility.Horizontal(delegate
                {
                    // The remove buttons mirror the add tab: they remove the part of the selection
                    // that falls in all meta fields, in the provider's fields or in the filtered
                    // fields.
                    using (BGUsingEditor.DisableGUI(selectedAll.Count == 0))
                    {
                        if (BGEditorUtility.Button(va.apa.OC() + countMeta + va.apa.Oc() +
                                                   selectedAll.Count + va.apa.Ik(), 0))
                        {
                            Remove(selectedAll);
                            popup.Close();
                        }
                    }


                    using (BGUsingEditor.DisableGUI(selectedProvided.Count == 0))
                    {
                        if (BGEditorUtility.Button(va.apa.OD() + countProvided + va.apa.Oc() + selectedProvided.Count +
                                                   va.apa.Ik(), 0))
                        {
                            Remove(selectedProvided);
                            popup.Close();
                        }
                    }


                    using (BGUsingEditor.DisableGUI(selectedFiltered.Count == 0))
                    {
                        if (BGEditorUtility.Button(va.apa.Od() + allFields.Count + va.apa.Oc() + selectedFiltered.Count +
                                                   va.apa.Ik(), 0))
                        {
                            Remove(selectedFiltered);
                            popup.Close();
                        }
                    }
                }); });

            }));
        }

        public void PostProcessColumn(BGField field)
        {
            // Drawing happens only on Repaint events. GetLastRect returns the rect of the last
            // layout element, so this must be called right after the field's column has been
            // drawn.
            if (!BGEditorUtility.EventIsRepaint) return;

            if (!IsSelected(field)) return;

            // The full 0..1 texture coordinates stretch the whole highlight texture over the
            // column rect.
            GUI.DrawTextureWithTexCoords(GUILayoutUtility.GetLastRect(), BGTableEntityRowHighlighter.SelectedTexture,
                new Rect(0f, 0f, 1f, 1f));
        }

        private BGField GetField(BGId id)
        {
            return meta.GetField(id, true);
        }

        private void ChangeFieldType()
        {
            BGChangeFieldTypeWindow.OpenChangeFieldTypeWindow(Selected);
        }

        /// <summary>
        /// Does the same lookup as GetField but returns it typed as BGIndexableI, the type Move's
        /// callback expects.
        /// </summary>
        private BGIndexableI GetIndexable(BGId id)
        {
            return meta.GetField(id, true);
        }

        private int GetOutOf()
        {
            // Move uses the meta's field count as the exclusive upper bound for indices.
            return meta.CountFields;
        }

        private void MoveField(int from, int to)
        {
            // Called by Move with the from and to positions, it reorders the meta's fields
            // directly.
            meta.SwapFields(from, to);
        }

        private void Remove(List<BGField> remove)
        {
            foreach (var field in remove) Remove(field);
        }

        private void Add(List<BGField> add)
        {
            foreach (var field in add) Add(field);
        }

        private void DeleteButtonPressed()
        {
            // The selection is resolved once, so validation, the dialog and deletion all work on
            // the same list.
            var fields = Selected;

            // The check throws on the first system field or field with an addon, naming it. When
            // CatchException returns true, the method stops before the dialog, so a mixed
            // selection deletes nothing.
            if (BGEditorUtility.CatchException(() =>
            {
                foreach (var field in fields)
                {
                    if (field.System)
                        throw new Exception(va.apa.oO() + field.Name);
                    if (!string.IsNullOrEmpty(field.Addon))
                        throw new Exception(va.apa.oo() + field.Name + va.apa.oP() + field.Addon);
                }
            }))
                return;

            // The confirmation text shows the selected id count, which matches fields.Count
            // because fields was built from selected.
            if (!EditorUtility.DisplayDialog(va.apa.ey(),
                string.Format(va.apa.kM(), selected.Count), va.apa.T(), va.apa.eZ())) return;

            // Fields are deleted from the end of the list backward.
            for (var i = fields.Count - 1; i >= 0; i--) fields[i].Delete();

            BGEditorUtility.ResetHotControl();

            // The meta structure has changed, so the next Gui call throws MetaStructureChanged,
            // and the repaint makes that call happen.
            forceRefresh = true;
            BGRepoWindow.RepaintInstance();
        }
    }
}
