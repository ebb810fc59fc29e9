/*
 * Shows a popup for arranging the database's metas into named view models. The user can pick,
 * create, rename or delete a view model, choose a sort order for the default list, and edit rows
 * in a filterable, paged table. The nested table edits a BGMetaListModel: it moves selected rows,
 * toggles their hidden flag, and adds or removes separator rows. Every edit ends in NotifyChanged,
 * which flushes the model and then runs the update callback. Row button handlers only store a
 * pendingAction, which runs after the table has been drawn. While the model is the default one,
 * selection and row editing controls are disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Builds the popup around one MetaTable and keeps the callback that the popup's setting
    /// changes run.
    /// </summary>
    public class BGMetaListView
    {
        /// <summary>
        /// Empty subclass; the table creates one of these as its selection.
        /// </summary>
        private class MetaSelection : BGTableSelection
        {
        }

        /// <summary>
        /// Table whose rows come from GetRows, which filters and then pages model.Metas, and whose
        /// columns are built once in AddColumns.
        /// </summary>
        internal class MetaTable : BGTableView<BGMetaListModel.MetaListItemModel>
        {
            private BGPopup popup;

            private BGMetaListModel model;

            /// <summary>
            /// Called by NotifyChanged after each edit, once the model has been flushed.
            /// </summary>
            public readonly Action onChange;

            /// <summary>
            /// Deferred row edit set by the separator buttons. Gui runs it once after base.Gui,
            /// clears it, then calls ExitGui, so Metas changes only after the rows have been drawn.
            /// </summary>
            public Action pendingAction;

            private readonly BGTableSelection selection;

            /// <summary>
            /// Created lazily by FloatingEffect; use the property, because this field stays null
            /// until the first error.
            /// </summary>
            private BGEditorUtility.EditorFloatingEffect floatingEffect;

            /// <summary>
            /// Set by ShowError. Gui clears it and starts the effect at the mouse position.
            /// </summary>
            private bool showMessage;

            private readonly BGPager<BGMetaListModel.MetaListItemModel> pager;

            /// <summary>
            /// Text from the filter toolbar. Null or empty turns filtering off; otherwise matching
            /// is an ordinal, case-sensitive substring test.
            /// </summary>
            private string filter;

            /// <summary>
            /// Backing store that the pager reads and writes through SizeGetter and SizeSetter.
            /// </summary>
            private int pagerSize;

            public BGPopup Popup
            {
                // The effect keeps the popup it was created with, so an existing effect is pointed
                // at the new popup here.
                set
                {
                    if (floatingEffect != null && floatingEffect.Window != value) floatingEffect.Window = value;
                    popup = value;
                }
            }

            public BGMetaListModel Model
            {
                get { return model; }
                // Selection holds item ids from the previous model, so it is cleared whenever the
                // model is replaced.
                set
                {
                    model = value;
                    selection.Clear();
                }
            }

            private BGEditorUtility.EditorFloatingEffect FloatingEffect
            {
                // Built on first use with the popup current at that time and marked as an error
                // message.
                get
                {
                    if (floatingEffect != null) return floatingEffect;
                    floatingEffect = new BGEditorUtility.EditorFloatingEffect(popup, ua.anl.K(), 0.6f)
                    {
                        Error = true
                    };
                    return floatingEffect;
                }
            }

            /// <summary>
            /// f becomes onChange and g the initial model. The pager shows 20 rows per page, and
            /// the row provider is set before the columns are added.
            /// </summary>
            public MetaTable(Action f, BGMetaListModel g) : base(ua.anl.DT(), null)
            {
                selection = new MetaSelection();
                model = g;
                onChange = f;
                pager = new BGPager<BGMetaListModel.MetaListItemModel>(GetCount, null)
                {
                    SizeGetter = GetPagerSize,
                    SizeSetter = SetPagerSize,
                    PageSize = 20
                };
                Provider = GetRows;
                AddColumns();
            }

            protected override void OnHeaderDraw()
            {
                GUILayout.Space(2f);
                BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack)
                {
                    padding = new RectOffset(0, 0, 0, 0)
                }, DrawSelectionToolbar);
            }

            /// <summary>
            /// Separators are skipped. NotifyChanged runs even when nothing is selected.
            /// </summary>
            private void SetHiddenForSelected(bool f)
            {
                foreach (var current in model.Metas)
                    if (selection.IsSelected(current) && !current.IsSeparator)
                        current.Hidden = f;

                NotifyChanged();
            }

            protected override void AdditionalHeader()
            {
                BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack)
                {
                    padding = new RectOffset(0, 0, 1, 1)
                }, DrawFilterToolbar);
            }

            /// <summary>
            /// Moves each selected row one place up (f true) or down (f false) by swapping it with
            /// its neighbour. If the topmost selected row is already first when moving up, or the
            /// lowest is already last when moving down, an error is shown and nothing moves at all.
            /// </summary>
            private void MoveSelected(bool f)
            {
                var count = selection.Count;
                if (count == 0)
                {
                    ShowError(ua.anl.kW());
                    return;
                }

                var list = new List<int>(count);
                var num = int.MaxValue;
                var num2 = -1;
                foreach (var current in selection.Selected)
                {
                    // Selected ids with no matching row are skipped; num and num2 track the lowest
                    // and highest found index.
                    var num3 = model.Metas.FindIndex(f2 => f2.Id == current);
                    if (num3 == -1) continue;
                    if (num > num3) num = num3;

                    if (num2 < num3) num2 = num3;

                    list.Add(num3);
                }

                // None of the selected ids was found, so there is nothing to move and no error is
                // shown.
                if (list.Count == 0) return;

                if (f)
                {
                    if (num == 0)
                    {
                        ShowError(ua.anl.EA());
                        return;
                    }
                }
                else if (num2 == model.Metas.Count - 1)
                {
                    ShowError(ua.anl.Ea());
                    return;
                }

                // Order matters for adjacent rows. Moving up, indices go ascending: with [a,b,c,d]
                // and c,d selected, swaps at 2 then 3 give [a,c,d,b]. Moving down, they go
                // descending so the lower row moves first.
                list.Sort();
                if (!f) list.Reverse();

                var metas = model.Metas;
                foreach (var current in list)
                {
                    var meta = metas[current];
                    if (f)
                    {
                        metas[current] = metas[current - 1];
                        metas[current - 1] = meta;
                        continue;
                    }

                    metas[current] = metas[current + 1];
                    metas[current + 1] = meta;
                }

                // The rows changed under the current GUI pass, so the pass is left through ExitGui
                // after notifying.
                NotifyChanged();
                BGEditorUtility.ExitGui();
            }

            /// <summary>
            /// Only records the message; Gui starts the floating effect later in the same pass.
            /// </summary>
            private void ShowError(string f)
            {
                FloatingEffect.Message = f;
                showMessage = true;
            }

            /// <summary>
            /// Adds five columns: selection, name, hidden flag, add-separator button and remove
            /// button. The loop starts at 1, so every column except the selection column also draws
            /// the selected-row highlight.
            /// </summary>
            private void AddColumns()
            {
                var column = new Column(ua.anl.s());
                column.GetWidth = () => BGEditorUtility.MinRowHeight;
                column.Tooltip = () => ua.anl.hV();
                column.Gui = SelectionColumnGui;
                column.IsDisabled = IsSelectionDisabled;
                column.IsServiceColumn = true;
                Add(column);
                // Shows the meta's Name for meta rows and SeparatorName for separators;
                // IsNameDisabled makes only separator names editable.
                var column2 = new ColumnString(ua.anl.aK(), delegate(BGMetaListModel.MetaListItemModel f)
                {
                    if (!f.IsSeparator) return ((BGMetaObject)f.Meta).Name;
                    return f.SeparatorName;
                }, SetSeparatorName);
                column2.GetWidth = () => 300f;
                column2.IsDisabled = IsNameDisabled;
                Add(column2);
                var columnBool = new ColumnBool(ua.anl.it(), IsHidden, SetHidden);
                columnBool.GetWidth = () => 50f;
                columnBool.IsDisabled = IsHiddenDisabled;
                Add(columnBool);
                // Button on each meta row that queues a separator insert before that row.
                var columnWithButton = new ColumnWithButton(ua.anl.kw(),
                    () => BGStyle.CellButtonLB,
                    f => ua.anl.kw(),
                    AddSeparator);
                columnWithButton.GetWidth = () => 100f;
                columnWithButton.IsDisabled = IsAddSeparatorDisabled;
                Add(columnWithButton);
                // Delete button, enabled only on separator rows.
                var columnWithButton2 = new ColumnWithButton(ua.anl.u(),
                    () => BGStyle.ButtonDelete,
                    f => ua.anl.K(),
                    RemoveSeparator);
                columnWithButton2.GetWidth = () => BGEditorUtility.MinRowHeight;
                columnWithButton2.IsDisabled = IsRemoveDisabled;
                Add(columnWithButton2);
                for (int i = ColumnCount, j = 1; j < i; j++)
                {
                    var column3 = GetColumn(j);
                    column3.AddGui(DrawSelectionHighlight);
                }
            }

            /// <summary>
            /// Order per pass: draw the table, run any queued row action, start a pending error
            /// effect, then let the effect process on every pass.
            /// </summary>
            public override void Gui()
            {
                base.Gui();
                if (pendingAction != null)
                {
                    pendingAction();
                    pendingAction = null;
                    BGEditorUtility.ExitGui();
                }

                if (showMessage)
                {
                    showMessage = false;
                    FloatingEffect.Start(Event.current.mousePosition);
                }

                if (floatingEffect != null) floatingEffect.Process();
            }

            /// <summary>
            /// Flush runs before onChange on every edit path in this table.
            /// </summary>
            private void NotifyChanged()
            {
                model.Flush();
                onChange();
            }

            private int GetCount()
            {
                return model.Metas.Count;
            }

            private int GetPagerSize()
            {
                return pagerSize;
            }

            private void SetPagerSize(int f)
            {
                pagerSize = f;
            }

            /// <summary>
            /// Without a filter, model.Metas itself goes to the pager; with one, a filtered copy
            /// does. The pager then returns the rows for the current page.
            /// </summary>
            private List<BGMetaListModel.MetaListItemModel> GetRows()
            {
                var list = model.Metas;
                if (!string.IsNullOrEmpty(filter))
                    list = (from f in list
                        where MatchesFilter(f)
                        select f).ToList();

                list = pager.Filter(list);
                return list;
            }

            /// <summary>
            /// A separator with a null name never matches. Meta rows are tested by the meta's Name.
            /// </summary>
            private bool MatchesFilter(BGMetaListModel.MetaListItemModel f)
            {
                if (f.IsSeparator)
                    return f.SeparatorName != null && f.SeparatorName.IndexOf(filter, StringComparison.Ordinal) != -1;

                return ((BGMetaObject)f.Meta).Name.IndexOf(filter, StringComparison.Ordinal) != -1;
            }

            /// <summary>
            /// Shows the selection count, then buttons to select all, clear, move up, move down,
            /// hide and show. All buttons are disabled for the default model.
            /// </summary>
            private void DrawSelectionToolbar()
            {
                BGEditorUtility.Label(ua.anl.ie(), GUILayout.Height(18f));
                BGEditorUtility.Label(selection.Count.ToString() ?? ua.anl.K(), GUILayout.Height(18f), GUILayout.MinWidth(20f));
                using (BGUsingEditor.DisableGUI(model.IsDefault))
                {
                    if (GUILayout.Button(ua.anl.kX(), BGStyle.Button, GUILayout.Height(18f)))
                    {
                        // Adds every row, separators included; hide and show still skip
                        // separators.
                        foreach (var current in model.Metas)
                            selection.Add(current);
                    }

                    if (GUILayout.Button(ua.anl.kx(), BGStyle.Button, GUILayout.Height(18f)))
                        selection.Clear();

                    GUILayout.Space(4f);
                    if (GUILayout.Button(ua.anl.K(), BGStyle.ButtonMoveUp, GUILayout.Height(18f))) MoveSelected(true);

                    if (GUILayout.Button(ua.anl.K(), BGStyle.ButtonMoveDown, GUILayout.Height(18f))) MoveSelected(false);

                    if (GUILayout.Button(ua.anl.kY(), BGStyle.Button, GUILayout.Height(18f))) SetHiddenForSelected(true);

                    if (GUILayout.Button(ua.anl.ky(), BGStyle.Button, GUILayout.Height(18f))) SetHiddenForSelected(false);
                }
            }

            /// <summary>
            /// Filter field and clear button, then the pager controls. The clear button's style
            /// shows whether a filter is set.
            /// </summary>
            private void DrawFilterToolbar()
            {
                GUILayout.Label(ua.anl.aJ(), BGStyle.Editor_label, new GUILayoutOption[0]);
                filter = GUILayout.TextField(filter, BGStyle.Editor_textField, GUILayout.Width(60f));
                if (GUILayout.Button(ua.anl.K(),
                    string.IsNullOrEmpty(filter) ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive,
                    BGEditorUtility.MinRowHeightOption)) filter = ua.anl.K();

                GUILayout.Space(4f);
                pager.Gui();
                GUILayout.FlexibleSpace();
            }

            /// <summary>
            /// Tells the selection whether this column is the last one drawn.
            /// </summary>
            private void SelectionColumnGui(BGMetaListModel.MetaListItemModel f, BGFieldViewContext g)
            {
                selection.ColumnGui(f, g, g.ColumnIndex == g.ColumnsCount - 1);
            }

            private bool IsSelectionDisabled(BGMetaListModel.MetaListItemModel f)
            {
                return model.IsDefault;
            }

            private void SetSeparatorName(BGMetaListModel.MetaListItemModel f, string g)
            {
                f.SeparatorName = g;
                NotifyChanged();
            }

            private bool IsNameDisabled(BGMetaListModel.MetaListItemModel f)
            {
                return model.IsDefault || !f.IsSeparator;
            }

            /// <summary>
            /// Reports false for the default model and for separators, whatever Hidden holds.
            /// </summary>
            private bool IsHidden(BGMetaListModel.MetaListItemModel f)
            {
                return !model.IsDefault && !f.IsSeparator && f.Hidden;
            }

            private void SetHidden(BGMetaListModel.MetaListItemModel f, bool g)
            {
                f.Hidden = g;
                NotifyChanged();
            }

            private bool IsHiddenDisabled(BGMetaListModel.MetaListItemModel f)
            {
                return model.IsDefault || f.IsSeparator;
            }

            /// <summary>
            /// Queues the insert through pendingAction. The row's meta is looked up by Id among
            /// non-separator rows, and a new separator goes at that index. For example, clicking B
            /// in [A,B,C] gives [A,separator,B,C].
            /// </summary>
            private void AddSeparator(BGMetaListModel.MetaListItemModel f)
            {
                pendingAction = delegate
                {
                    var meta = f.Meta;
                    var metas = model.Metas;
                    var index = metas.FindIndex(f2 => !f2.IsSeparator && ((BGObject)f2.Meta).Id == ((BGObject)meta).Id);
                    metas.Insert(index, new BGMetaListModel.MetaListItemModel(ua.anl.Pp()));
                    NotifyChanged();
                };
            }

            private bool IsAddSeparatorDisabled(BGMetaListModel.MetaListItemModel f)
            {
                return model.IsDefault || f.IsSeparator;
            }

            /// <summary>
            /// Queues removal of this exact row object through pendingAction; the button is enabled
            /// only for separators.
            /// </summary>
            private void RemoveSeparator(BGMetaListModel.MetaListItemModel f)
            {
                pendingAction = delegate
                {
                    model.Metas.Remove(f);
                    NotifyChanged();
                };
            }

            private bool IsRemoveDisabled(BGMetaListModel.MetaListItemModel f)
            {
                return model.IsDefault || !f.IsSeparator;
            }

            /// <summary>
            /// Draws the highlight texture over the cell just drawn when the row's Id is selected.
            /// </summary>
            private void DrawSelectionHighlight(BGMetaListModel.MetaListItemModel f, BGFieldViewContext g)
            {
                if (selection.Selected.Contains(f.Id))
                    GUI.DrawTextureWithTexCoords(g.LastRect, SelectedRowTexture, new Rect(0f, 0f, 1f, 1f));
            }
        }

        /// <summary>
        /// Popup height; the table gets this minus two minimum row heights.
        /// </summary>
        private const int PopupHeight = 600;

        private const string DefaultName = "Default";

        /// <summary>
        /// Cached one-pixel texture in the selected-row colour from editor preferences, shared by
        /// all instances.
        /// </summary>
        private static Texture2D selectedRowTexture;

        private readonly MetaTable table;

        private readonly Action onUpdate;

        private static Texture2D SelectedRowTexture
        {
            get { return BGEditorUtility.Texture1X1(ref selectedRowTexture, () => BGEditorPrefs.SelectedRowColor); }
        }

        /// <summary>
        /// update serves both as the table's change callback and as onUpdate. The table starts on
        /// the settings' active view model.
        /// </summary>
        public BGMetaListView(Action update)
        {
            onUpdate = update;
            table = new MetaTable(update, new BGMetaListModel(BGSettingsEditor.Model.MetaListViewModelActiveModel, false))
            {
                HeightProvider = () => PopupHeight - BGEditorUtility.MinRowHeight * 2
            };
        }

        /// <summary>
        /// Opens a 510 by 600 popup at mousePos; DrawPopup draws its contents on every pass.
        /// </summary>
        public void Show(Vector2 mousePos)
        {
            BGPopup.Popup(ua.anl.DW(), 510f, 600f, DrawPopup, null,
                delegate { return mousePos; }, null);
        }

        /// <summary>
        /// Index 0 of names is the default entry and view model i sits at i+1. selectedIndex stays
        /// 0 when no view model is active. The local functions below use these values as they were
        /// when the pass began.
        /// </summary>
        private void DrawPopup(BGPopup d)
        {
            table.Popup = d;
            var model = BGSettingsEditor.Model;
            BGEditorUtility.Toggle(ua.anl.Dw(), BGSettingsEditor.Model.ShowMetaListFilter, delegate(bool f)
            {
                BGSettingsEditor.Model.ShowMetaListFilter = f;
                BGSettingsEditor.FireChange();
                onUpdate();
            });
            var selectedIndex = 0;
            var activeViewModel = model.MetaListViewModelActiveModel;
            var names = new List<string>
            {
                ua.anl.DX()
            };
            for (int i = 0; i < model.MetaListViewModels.Count; i++)
            {
                var viewModel = model.MetaListViewModels[i];
                var text = string.IsNullOrEmpty(viewModel.Name) ? ua.anl.Dx() : viewModel.Name;
                names.Add(text);
                // For example, if the second view model (i = 1) is active, the popup shows entry
                // 2.
                if (activeViewModel == viewModel) selectedIndex = i + 1;
            }

            using (BGUsingEditor.LabelWidth(110))
            {
                BGEditorUtility.Horizontal(DrawModelSelector);
                using (BGUsingEditor.DisableGUI(activeViewModel == null))
                {
                    BGEditorUtility.Horizontal(DrawModelName);
                }

                if (activeViewModel == null)
                    BGEditorUtility.Horizontal(DrawOrder);
            }

            table.Gui();

            // Choosing entry 0 clears the active view model and loads the default list; entry n
            // loads view model n-1. After a switch, ExitGui ends the pass because names and
            // activeViewModel are now out of date. The create button adds a view model with a
            // fresh Id and makes it active.
            void DrawModelSelector()
            {
                var newIndex = EditorGUILayout.Popup(ua.anl.BS(), selectedIndex, names.ToArray(), BGStyle.Editor_MiniPopup);
                if (selectedIndex != newIndex)
                {
                    if (newIndex == 0)
                    {
                        model.MetaListViewModelActive = null;
                        table.Model = new BGMetaListModel(null, false);
                    }
                    else
                    {
                        var selectedViewModel = model.MetaListViewModels[newIndex - 1];
                        model.MetaListViewModelActive = selectedViewModel.Id;
                        table.Model = new BGMetaListModel(selectedViewModel, false);
                    }

                    onUpdate();
                    BGSettingsEditor.FireChange();
                    BGEditorUtility.ExitGui();
                }

                if (!BGEditorUtility.Button(ua.anl.kZ(), 82)) return;
                var newViewModel = new BGMetaListViewModel
                {
                    Id = BGId.NewId.ToString(),
                    Name = ua.anl.Br()
                };
                // The list may be null before the first view model is created.
                if (model.MetaListViewModels == null)
                    model.MetaListViewModels = new List<BGMetaListViewModel>();

                model.MetaListViewModels.Add(newViewModel);
                model.MetaListViewModelActive = newViewModel.Id;
                table.Model = new BGMetaListModel(newViewModel, false);
                onUpdate();
                BGSettingsEditor.FireChange();
            }

            // The name field is disabled by the caller when no view model is active. A rename is
            // written straight to the active view model. Delete stops through ExitIf if none is
            // active; otherwise it removes every entry with the same Id and goes back to the
            // default list.
            void DrawModelName()
            {
                var text = EditorGUILayout.TextField(ua.anl.kz(),
                    activeViewModel == null ? ua.anl.DX() : activeViewModel.Name,
                    BGStyle.Editor_textField);
                if (activeViewModel != null && !string.Equals(text, activeViewModel.Name))
                {
                    activeViewModel.Name = text;
                    BGSettingsEditor.FireChange();
                }

                if (!BGEditorUtility.Button(ua.anl.ao(), 80)) return;
                var toRemove = model.MetaListViewModelActiveModel;
                BGEditorUtility.ExitIf(toRemove == null, ua.anl.LA());
                if (model.MetaListViewModels == null)
                    model.MetaListViewModels = new List<BGMetaListViewModel>();

                model.MetaListViewModels.RemoveAll(viewModel =>
                    string.Equals(toRemove.Id, viewModel.Id));
                model.MetaListViewModelActive = null;
                table.Model = new BGMetaListModel(null, false);
                onUpdate();
                BGSettingsEditor.FireChange();
            }

            // Drawn only when the default list is shown. Changing the order re-sorts the table's
            // model when it is the default one, then saves settings and refreshes.
            void DrawOrder()
            {
                BGEditorUtility.Label(new GUIContent(ua.anl.La(), ua.anl.LB()),
                    (int)EditorGUIUtility.labelWidth);
                var metasOrder = (BGSettingsEditorModel.MetaOrderEnum)EditorGUILayout.EnumPopup(BGSettingsEditor
                    .Model.MetasOrder, BGStyle.Editor_MiniPopup);
                if (BGSettingsEditor.Model.MetasOrder == metasOrder) return;
                BGSettingsEditor.Model.MetasOrder = metasOrder;
                if (table.Model.IsDefault) table.Model.Sort();

                BGSettingsEditor.FireChange();
                onUpdate();
            }
        }
    }
}
