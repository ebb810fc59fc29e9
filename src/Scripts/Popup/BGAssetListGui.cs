/*
 * Shows an asset-picker popup table of the assets in a response and lets the user narrow it by a
 * path text filter and by every BGAssetListFilter subtype found at runtime. The constructor looks
 * up the current value by GUID to preselect and scroll to it, then builds an AssetTable whose data
 * list is its own filteredAssets list. DoFilter rebuilds that list: first the case-insensitive
 * path match, then each filter's Comply removes rows. Clicking a row closes the popup and passes
 * the model to OnDoubleClick, which either runs the sprite drag logic for sprite fields or hands
 * the asset to the setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGAssetListGui
    {
        /// <summary>
        /// Shared by all instances and built once on first access; a subtype whose construction
        /// throws is logged and skipped, so the list can hold fewer filters than there are
        /// subtypes.
        /// </summary>
        private static List<BGAssetListFilter> assetListFilters;

        private static List<BGAssetListFilter> AssetListFilters
        {
            get
            {
                if (assetListFilters != null) return assetListFilters;
                
                assetListFilters = new List<BGAssetListFilter>();
                var types = BGUtil.GetAllSubTypes(typeof(BGAssetListFilter));
                foreach (var type in types)
                {
                    try
                    {
                        assetListFilters.Add((BGAssetListFilter)Activator.CreateInstance(type));
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }

                return assetListFilters;
            }

        }

        /// <summary>
        /// When set, it is drawn in an "Action" tab panel below the table.
        /// </summary>
        public Action CurrentAssetAction { get; set; }

        private readonly BGGetAssetListResponse response;
        private readonly BGGetAssetListRequest request;
        private readonly BGAssetLoaderManagerA loaderManager;
        private readonly BGAssetListGui.AssetTable tableView;
        private readonly Action<Object> setter;

        public BGAssetListGui(Object value, BGAssetLoaderManagerA loaderManager, BGGetAssetListRequest request,
            BGGetAssetListResponse response, BGTableFocusController.TransferFocus transferFocus, Action<Object> setter)
        {
            this.request = request;
            this.response = response;
            this.loaderManager = loaderManager;
            this.setter = setter;
            //search selection
            var scrollTo = 0f;
            BGGetAssetListResponse.AssetModel selectedItem = null;
            // Only the GUID is matched against the listed models, so any asset in the same file as
            // the current value selects that file's row.
            if (value != null && AssetDatabase.TryGetGUIDAndLocalFileIdentifier(value, out var guid, out long objId))
            {
                var index = response.assets.FindIndex(assetModel => string.Equals(guid, assetModel.guid));
                if (index != -1)
                {
                    selectedItem = response.assets[index];
                    // Puts the selected row about eight rows below the top: with row height h and
                    // index 20 the offset is 20h - 8h = 12h, and any index below 8 clamps to 0.
                    scrollTo = Mathf.Max((BGEditorUtility.MinRowHeight * index) - BGEditorUtility.MinRowHeight * 8, 0);
                }
            }
            
            // The table calls onDoubleClick from cellObjectText on a mouse down over a row label.
            tableView =new AssetTable(request.AssetType, response, transferFocus, scrollTo, selectedItem)
            {
                onDoubleClick = OnDoubleClick
            };
        }

        private void OnDoubleClick(BGGetAssetListResponse.AssetModel assetModel)
        {
            // Reloads the asset at the model's path as the requested type; a null result is
            // reported through ExitIf with that type's full name.
            var ok = AssetDatabase.LoadAssetAtPath(assetModel.path, request.AssetType) != null;
            BGEditorUtility.ExitIf(!ok, "Supposed to be an asset, but can't read it: " + request.AssetType.FullName);

            //Sprite field, then fill multiple sprites
            if (request.AssetType == typeof(Sprite))
            {
                // For sprite fields the main asset at the path is loaded and fed to the sprite
                // editor's drag-and-drop handling, and setter is not called.
                if (request.AssetField is BGFieldUnitySprite spriteField)
                {

                    var sprite = AssetDatabase.LoadMainAssetAtPath(assetModel.path);
                    new BGSpriteEditors().OnDragValue(new BGEntityViewContext(BGEntityViewContext.ModeEnum.Editor), spriteField, 
                        request.Entity, sprite, loaderManager);
                    return;
                }
            }

            //asset
            setter(assetModel.Asset);
        }

        /// <summary>
        /// popup must be assigned before drawing, because row clicks and filter edits close or
        /// repaint it.
        /// </summary>
        public void Gui(BGPopup popup)
        {
            tableView.popup = popup;
            tableView.Gui();

            GUILayout.FlexibleSpace();

            if (CurrentAssetAction != null) BGEditorUtility.TabPanel("Action", CurrentAssetAction);
        }

        private class AssetTable : BGTableView<BGGetAssetListResponse.AssetModel>
        {
            private const float PreviewWidth = 700;

            internal BGPopup popup;

            private static Texture2D highlightTexture;
            /// <summary>
            /// Lazily creates a 1x1 translucent green texture and caches it in the static field for
            /// all tables.
            /// </summary>
            static Texture2D HighlightTexture =>
                BGEditorUtility.Texture1X1(ref highlightTexture, () => new Color(0, 1, 0, 0.1f));

            private string filterString;

            /// <summary>
            /// This same list object is the table's dataList, so DoFilter clears and refills it in
            /// place instead of replacing it.
            /// </summary>
            private readonly List<BGGetAssetListResponse.AssetModel> filteredAssets = new List<BGGetAssetListResponse.AssetModel>();

            public Action<BGGetAssetListResponse.AssetModel> onDoubleClick;
            private readonly BGTableFocusController.TransferFocus transferFocus;
            private readonly BGGetAssetListResponse response;
            private readonly BGGetAssetListResponse.AssetModel selectedItem;

            /// <summary>
            /// Set by the filter GUI callbacks in AdditionalHeader and consumed in Gui on the next
            /// repaint.
            /// </summary>
            private bool shouldFilter;

            private static float rowHeight = BGEditorUtility.MinRowHeight;

            protected override float RowHeight => AssetTable.rowHeight;

            /// <summary>
            /// The refilter waits until a repaint event, after base.Gui has drawn all rows, so the
            /// row list changes only between frames; popup.Repaint then requests the frame that
            /// shows the new rows.
            /// </summary>
            public override void Gui()
            {
                base.Gui();
                if (shouldFilter && BGEditorUtility.EventIsRepaint)
                {
                    shouldFilter = false;
                    DoFilter();
                    popup.Repaint();
                }
            }

            private void DoFilter()
            {
                filteredAssets.Clear();
                // A null or empty filter text keeps every asset; otherwise the path must contain
                // the text, ignoring case under the invariant culture.
                if (!string.IsNullOrEmpty(filterString))
                {
                    foreach (var assetModel in response.assets.Where(assetModel =>
                        assetModel.path.Contains(filterString, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        filteredAssets.Add(assetModel);
                    }
                }
                else
                {
                    filteredAssets.AddRange(response.assets);
                }
                
                foreach (var filter in AssetListFilters)
                {
                    // Iterating backwards keeps indices valid after RemoveAt; going forwards,
                    // removing row 2 would shift row 3 into slot 2 and it would never be checked.
                    for (var i = filteredAssets.Count - 1; i >= 0; i--)
                    {
                        if (!filter.Comply(filteredAssets[i])) filteredAssets.RemoveAt(i);
                    }
                }
            }

            public AssetTable(Type assetType, BGGetAssetListResponse response,
                BGTableFocusController.TransferFocus transferFocus, float scrollTo,
                BGGetAssetListResponse.AssetModel selectedItem = null) : base(assetType, scrollTo)
            {
                // dataList is bound before the first DoFilter so the table sees the initial rows.
                dataList = filteredAssets;
                
                this.transferFocus = transferFocus;
                this.response = response;
                this.selectedItem = selectedItem;
                DoFilter();
            }

            protected override void cellObjectText(BGGetAssetListResponse.AssetModel assetModel, BGFieldViewContext cellContext)
            {
                // The selected item is found by reference, so only the exact model from the
                // response is styled as selected.
                GUILayout.Label(assetModel.path, selectedItem == assetModel ? BGStyle.CellSelected : BGStyle.CellLB,
                    cellContext.Options);
                // Highlights are drawn only during repaint, on top of the label just laid out.
                if (!string.IsNullOrEmpty(filterString) && BGEditorUtility.EventIsRepaint)
                    HighlightFilter(assetModel.path);

                var @event = Event.current;
                // Ignores events that are not mouse events or that fall outside this row's label
                // rect.
                if (!@event.isMouse || !GUILayoutUtility.GetLastRect().Contains(@event.mousePosition)) return;

                // A single mouse down picks the row: the popup closes first, then the callback
                // receives the model.
                if (@event.isMouse && @event.type == EventType.MouseDown)
                {
                    popup.Close();
                    onDoubleClick?.Invoke(assetModel);
                }
            }

            //highlight words
            private void HighlightFilter(string label)
            {
                // The rect of the path label drawn just before this call.
                var rect = GUILayoutUtility.GetLastRect();

                var start = 0;
                // The measuring style has zero padding so CalcSize returns only text width; the
                // cell style's left padding is added back when positioning.
                var style = new GUIStyle(BGStyle.CellLB) {padding = new RectOffset(0, 0, 0, 0)};
                var leftWidth = BGStyle.CellLB.padding.left;
                while (true)
                {
                    // Finds each match in turn; start jumps past the match, so overlapping matches
                    // are skipped. Example: label "Assets/tree/tree.png" with filter "tree"
                    // matches at 7, start becomes 11, then matches at 12.
                    var index = label.IndexOf(filterString, start, StringComparison.InvariantCultureIgnoreCase);
                    if (index == -1) break;
                    var left = label.Substring(0, index);

                    var leftCw = string.IsNullOrEmpty(left)
                        ? new Vector2(0, 0)
                        : style.CalcSize(new GUIContent(left));

                    // The substring is taken from the label, so its width reflects the label's own
                    // letter case rather than the typed filter.
                    var subStr = label.Substring(index, filterString.Length);
                    var subStrCw = style.CalcSize(new GUIContent(subStr));

                    //highlight texture
                    GUI.DrawTexture(
                        new Rect(rect.x + leftCw.x + leftWidth, rect.y, subStrCw.x, rect.height),
                        HighlightTexture);
                    start = index + filterString.Length;
                }
            }

            protected override void DrawTableName() => BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
            {
                //filter
                using (BGUsingEditor.LabelWidth(60))
                {
                    // The text field is wrapped by the focus controller's Start and End calls.
                    transferFocus.Start();
                    // Unlike the header filters, which defer to a repaint, a text change refilters
                    // immediately and repaints the popup.
                    BGEditorUtility.TextField(new GUIContent("Filter"), filterString, text =>
                    {
                        filterString = text;
                        DoFilter();
                        popup.Repaint();
                    }, GUILayout.Width(240));
                    transferFocus.End();
                }

                //totals
                if (string.IsNullOrEmpty(filterString) || filteredAssets.Count == response.assets.Count)
                {
                    BGEditorUtility.Label($"{response.assets.Count} / {response.assets.Count}");
                }
                else
                {
                    GUILayout.Label($"{filteredAssets.Count} / {response.assets.Count}", BGStyle.RedText);
                }
            });

            protected override void cellPreview(BGGetAssetListResponse.AssetModel assetModel, BGFieldViewContext cellContext)
            {
                // A blank label reserves the cell so its rect can hold the preview drawn during
                // repaint.
                GUILayout.Label(" ", BGStyle.Cell, cellContext.Options);
                if (!BGEditorUtility.EventIsRepaint) return;

                var asset = assetModel.Asset;
                if (asset != null)
                {
                    // GetAssetPreview can return null while a preview is still being generated;
                    // nothing is drawn then.
                    var texture = AssetPreview.GetAssetPreview(asset);
                    if (texture != null) GUI.DrawTexture(GUILayoutUtility.GetLastRect(), texture);
                }
            }

            protected override void AdditionalHeader()
            {
                foreach (var filter in AssetListFilters)
                {
                    // Each filter draws its own controls; its change callback only raises
                    // shouldFilter, so the rows are rebuilt on the next repaint.
                    filter.Gui(() => shouldFilter = true);
                }
            }
        }
    }
}
