/*
 * Draws the editor's list of tables, with separator rows, built from the active list view model;
 * each row shows the name, the comment as a tooltip when there is one, a right-aligned uppercase
 * type label and, when validation is on, a validity marker. Provider builds the list model lazily
 * on first use and applies the name filter, Gui fills the type-label cache before the base list
 * draws, and selection changes run through Navigate, which scrolls the chosen row into view and
 * sets it as selected. The static Header builds the settings and view-switching menu. Reset drops
 * the model and filter so the next Provider call rebuilds them.
 */
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor {
    public class BGListViewMeta : BGListView<BGMetaListModel.MetaListItemModel> {
        readonly System.Action update;
        readonly System.Func<BGMetaListViewModel> viewModelProvider;


        BGMetaListModel metaListModel;
        string filter;

        /// <summary>
        /// Cache indexed by table Index, pairing each table instance with its uppercased type name
        /// so repaints need not look up the manager; an entry counts as stale when the instance
        /// stored at that index is not the one being drawn.
        /// </summary>
        System.Tuple<BGMetaEntity, string>[] metaTypes;
        BGMetaListItemRendererContext data;
        /// <summary>
        /// Set by the first UpdateMetaTypes call and never cleared here; staleness after that is
        /// caught in DrawMetaTypeCached.
        /// </summary>
        bool init;

        /// <summary>
        /// One options array shared by every row's name label.
        /// </summary>
        readonly GUILayoutOption[] popupOptions = {GUILayout.Height(BGEditorUtility.MinRowHeight)};
        //constructor
        public BGListViewMeta(System.Action update, System.Func<BGMetaListViewModel> viewModelProvider) : base(BGResource.Tables(),
            null) {
            this.update = update;
            this.viewModelProvider = viewModelProvider;
            // The filter only applies when the settings flag is on and the text is non-empty; it
            // drops separator rows and matches a case-insensitive substring of the name, so "ite"
            // keeps "Items".
            Provider = () => {
                if (metaListModel == null) {
                    Calculate();
                }

                var list = metaListModel.Metas;
                if (BGSettingsEditor.Model.ShowMetaListFilter && !string.IsNullOrEmpty(filter))
                    list = list.Where(model => !model.IsSeparator && model.Meta.Name.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        .ToList();
                return list;
            };
            // Visible list height: the split pane height minus 25, minus one more row height when
            // the filter row takes space.
            HeightProvider = () => {
                var rez = BGRepoWindow.Instance.SplitPaneHeight - 25;
                if (BGSettingsEditor.Model.ShowMetaListFilter)
                    rez -= BGEditorUtility.MinRowHeight;
                return rez;
            };
            SelectionChanged += Navigate;
        }

        /// <summary>
        /// Rebuilds the whole cache from the repository in index order, so cache slot i always
        /// describes the table at index i.
        /// </summary>
        void UpdateMetaTypes() {
            init = true;
            var count = BGRepo.I.CountMeta;
            metaTypes = new System.Tuple<BGMetaEntity, string>[count];
            for (var i = 0; i < count; i++) {
                var meta = BGRepo.I.GetMeta(i);
                metaTypes[i] = new System.Tuple<BGMetaEntity, string>(meta,
                    BGMetaManagerA.GetManager(meta.GetType()).MetaTypeName.ToUpper());
            }
        }


        /// <summary>
        /// With no active view model the list is still built; a view model in any mode other than
        /// Full returns before building and leaves the current model as it is.
        /// </summary>
        public void Calculate() {
            
            //rebuild
            var viewModel = BGSettingsEditor.Model.MetaListViewModelActiveModel;
            if (viewModel != null && viewModel.ViewMode != BGMetaListViewModel.Mode.Full)
                return;

            metaListModel = new BGMetaListModel(viewModel, true);

            // Repaint so the rebuilt list shows at once.
            BGRepoWindow.RepaintInstance();
            
        }

        public override void Gui() {
            if (!init) UpdateMetaTypes();
            base.Gui();
        }


        /// <summary>
        /// Separators draw as a plain label with normal font and no fixed size. Other rows use a
        /// custom renderer when the loader returns one, else the default ItemUi below; the renderer
        /// context is created once and its Meta and IsCurrent are overwritten for each row.
        /// </summary>
        protected override void ItemUi(BGMetaListModel.MetaListItemModel meta, GUIStyle guiStyle, bool isCurrent) {
            if (metaListModel == null) Calculate();

            if (meta.IsSeparator) {
                BGEditorUtility.Horizontal(() => {
                    GUILayout.Label(meta.SeparatorName,
                        new GUIStyle(BGStyle.TableName) {fixedWidth = 0, fixedHeight = 0, fontStyle = FontStyle.Normal},
                        new[] {GUILayout.Height(BGEditorUtility.MinRowHeight)});
                });
                return;
            }

            var rendererProvider = BGMetaListItemRendererLoader.Get();
            if (rendererProvider == null)
                ItemUi(meta.Meta, guiStyle, isCurrent);
            else {
                if (data == null)
                    data = new BGMetaListItemRendererContext(this);
                data.Meta = meta.Meta;
                data.IsCurrent = isCurrent;
                rendererProvider.RenderItem(data);
            }
        }

        internal void ItemUi(BGMetaEntity meta, GUIStyle guiStyle, bool isCurrent) {
            BGEditorUtility.Horizontal(() => {
                if (string.IsNullOrEmpty(meta.Comment))
                    GUILayout.Label(meta.Name, guiStyle, popupOptions);
                else
                    GUILayout.Label(new GUIContent(meta.Name, meta.Comment), guiStyle, popupOptions);
                // Must follow the name label, because the type label is placed with
                // GUILayoutUtility.GetLastRect.
                DrawMetaTypeCached(meta, isCurrent);
                if (BGValidation.On)
                    BGValidation.ShowMetaValid(meta.Id);
            });
        }


        /// <summary>
        /// Does nothing outside repaint events. Rebuilds the cache when it was never built, when
        /// the table's index lies beyond the cache, or when the instance cached at that index is a
        /// different object, for example after tables were reordered.
        /// </summary>
        public void DrawMetaTypeCached(BGMetaEntity meta, bool isCurrent) {
            if (!BGEditorUtility.EventIsRepaint) return;
            if (!init) UpdateMetaTypes();
            if (metaTypes.Length <= meta.Index) UpdateMetaTypes();
            var tuple = metaTypes[meta.Index];
            if (!ReferenceEquals(tuple.Item1, meta)) {
                UpdateMetaTypes();
                tuple = metaTypes[meta.Index];
            }

            DrawMetaType(tuple.Item2, isCurrent);
        }

        /// <summary>
        /// Uncached form that looks up the manager on every call.
        /// </summary>
        public static void DrawMetaType(BGMetaEntity meta, bool isCurrent) {
            DrawMetaType(BGMetaManagerA.GetManager(meta.GetType()).MetaTypeName.ToUpper(), isCurrent);
        }

        /// <summary>
        /// Right-aligns the text 4 px inside the last layout rect and centers it vertically: a rect
        /// 20 high with text 14 high gives a top offset of 3. With skin 0 the current row is
        /// brighter; otherwise every row uses the same gray.
        /// </summary>
        public static void DrawMetaType(string metaType, bool isCurrent) {
            if (!BGEditorUtility.EventIsRepaint) return;

            var rect = GUILayoutUtility.GetLastRect();
            var style = new GUIStyle(BGStyle.Editor_label) {
                fontStyle = FontStyle.Bold,
                normal = {
                    textColor =
                        BGStyle.GuiSkin == 0
                            ? isCurrent ? new Color(.95f, .95f, .95f) : new Color(.77f, .77f, .77f)
                            : new Color(.77f, .77f, .77f)
                }
            };
            var content = new GUIContent(metaType);
            var size = style.CalcSize(content);
            var width = size.x;
            var height = size.y;
            GUI.Label(new Rect(rect.xMax - width - 4f, rect.y + (rect.height - height) * .5f, width, height), content,
                style);
        }


        protected override void CustomHeader() {
            Header(update, viewModelProvider);
        }


        /// <summary>
        /// The settings button turns red when the current view hides any tables. The menu holds a
        /// settings item, a disabled "views" heading, the default view and each saved view; the
        /// active one is shown checked and disabled, and choosing another sets the active id, calls
        /// update and fires a settings change.
        /// </summary>
        internal static void Header(System.Action update, System.Func<BGMetaListViewModel> viewModelProvider) {
            var style = BGStyle.Settings;
            var currentViewModel = viewModelProvider();

            if (currentViewModel != null && currentViewModel.Hidden?.Count > 0) style = BGStyle.SettingsRed;

            if (!GUILayout.Button(BGResource.Settings(), style, BGEditorUtility.OptionsMinRect))
                return;

            // Captured in screen coordinates now, so the settings popup opens at the click point
            // after the menu closes.
            var position = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
            var menu = new GenericMenu();

            // Settings
            menu.AddItem(new GUIContent(BGResource.Settings_button()), false,
                () => new BGMetaListSettings(update).Show(position));

            menu.AddSeparator(BGResource.Settings());
            menu.AddDisabledItem(new GUIContent(BGResource.Views()));

            //view.activate
            const bool on = true;
            if (currentViewModel == null)
                menu.AddDisabledItem(new GUIContent(BGResource.View_default()), on);
            else
                menu.AddItem(new GUIContent(BGResource.View_default()), !on, () => {
                    BGSettingsEditor.Model.MetaListViewModelActive = null;
                    update();
                    BGSettingsEditor.FireChange();
                });
            
            //view.list
            foreach (var viewModel in BGSettingsEditor.Model.MetaListViewModels) {
                if (currentViewModel != null && viewModel.Id == currentViewModel.Id)
                    menu.AddDisabledItem(new GUIContent(viewModel.Name), on);
                else
                    menu.AddItem(new GUIContent(viewModel.Name), !on, () => {
                        BGSettingsEditor.Model.MetaListViewModelActive = viewModel.Id;
                        update();
                        BGSettingsEditor.FireChange();
                    });
            }

            menu.ShowAsContext();
        }


        public override void Reset() {
            metaListModel = null;
            filter = null;
        }


        protected override void AdditionalHeader() {
            if (!BGSettingsEditor.Model.ShowMetaListFilter) return;

            BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack) {padding = new RectOffset(0, 0, 1, 1)},
                () => { BGEditorUtility.SimpleFilter(ref filter); });
        }


        /// <summary>
        /// When there is a current event, only an Up or Down key press with no Control, Shift or
        /// Alt continues; any other event returns. With no current event it always continues.
        /// </summary>
        void Navigate() {
            var current = Event.current;
            if (current != null &&
                (current.type != EventType.KeyDown || (current.keyCode != KeyCode.DownArrow &&
                                                       current.keyCode != KeyCode.UpArrow || current.control ||
                                                       current.shift || current.alt)))
                return;

            if (Selected?.Meta != null)
                Navigate(Selected.Meta);
        }


        /// <summary>
        /// Looks the table up in the current, possibly filtered list. The visible range is measured
        /// in rows from the scroll offset: with 20 px rows, scroll 100 and height 200, the first
        /// row is 5 and the last 15, and only indexes 6 to 14 count as in view because both
        /// comparisons are strict.
        /// </summary>
        internal void Navigate(BGMetaEntity meta) {
            var items = Provider();
            var index = items.FindIndex(model => !model.IsSeparator && model.Meta.Id == meta.Id);
            var current = Selected;

            // was selected object deleted?
            var shouldReset = Selected is {Meta: {IsDeleted: false}} && ReferenceEquals(meta, Selected.Meta);

            bool isInView = false;
            if (index >= 0 && HeightProvider != null) {
                var height = HeightProvider();
                var firstVisible = Mathf.Floor(scrollView.Position.y / BGEditorUtility.MinRowHeight);
                var lastVisible = firstVisible + Mathf.Floor(height / (float) BGEditorUtility.MinRowHeight);
                isInView = index > firstVisible && index < lastVisible;
            }

            // Clears the backing field, not the Selected property.
            if (!shouldReset) selected = null;

            if (index >= 0 && BGRepoWindow.Active) {
                if (!isInView) BGRepoWindow.Instance.Offset(scrollView, index,
                    BGSettingsEditor.Model.ShowMetaListFilter ? BGEditorUtility.MinRowHeight : 0);
                // The reselection runs through BGEntityNavigation.DisableNavigation, told whether
                // the previous selection had the same id.
                if(!shouldReset)BGEntityNavigation.DisableNavigation(current?.Meta?.Id == meta?.Id, () => Selected = items[index]);
            }
        }

        /// <summary>
        /// Finds meta by meta id
        /// </summary>
        public BGMetaListModel.MetaListItemModel FindMetaModel(BGId metaId) =>
            Provider().FirstOrDefault(model => !model.IsSeparator && model.Meta.Id == metaId);
    }
}
