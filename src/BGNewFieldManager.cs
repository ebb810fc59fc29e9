/*
 * Provides an editor window for adding one new field to a table or a view, and keeps most of its
 * working state in static fields: the pending name, the chosen field type with its manager and add
 * handler, the last error and the type filter. Open creates the window and calls Init. Init builds
 * a scroll view whose closure draws the name input, the type filter, the handler's value GUI, the
 * create buttons and the grid of field types that GetFieldDescriptors groups into folders. On each
 * OnGUI, CheckValid rebuilds this layout from the serialized meta id when the scroll view or meta
 * has been lost. A successful create either defers closing the window or keeps it open and
 * repaints the repository window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase.Localization.Editor;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGNewFieldManager : EditorWindow
    {
        /// <summary>
        /// Groups the field types whose descriptor attributes share a Folder value; Fields keeps
        /// the order in which GetFieldDescriptors met them.
        /// </summary>
        public class FolderWithFieldsDescription
        {
            public readonly string Name;
            public readonly List<FieldDescription> Fields = new List<FieldDescription>();

            public FolderWithFieldsDescription(string name)
            {
                Name = name;
            }
        }

        /// <summary>
        /// One selectable field type: its display name and manager type string come from the type's
        /// descriptor attribute.
        /// </summary>
        public class FieldDescription
        {
            public readonly string Name;
            public readonly Type FieldType;
            public readonly string ManagerType;

            public FieldDescription(string name, Type fieldType, string managerType)
            {
                Name = name;
                FieldType = fieldType;
                ManagerType = managerType;
            }
        }

        /// <summary>
        /// Width is also the row limit at which ShowFolder wraps type cells; Height is used only
        /// for the drop-down size.
        /// </summary>
        private const int Width = 800, Height = 620;

        /// <summary>
        /// Set in OnEnable and cleared in OnDestroy; Active and the play-mode hooks read it.
        /// </summary>
        private static BGNewFieldManager instance;

        /// <summary>
        /// Static, so the typed name is still there when the window is opened again in the same
        /// session.
        /// </summary>
        private static string newFieldName;

        /// <summary>
        /// Normally changed through SetCurrentField so that manager and addHandler match it; Init
        /// may clear it directly.
        /// </summary>
        private static FieldDescription currentField;

        /// <summary>
        /// Case-insensitive substring that ShowFolder matches against type display names to hide
        /// types and whole folders.
        /// </summary>
        private static string fieldTypeFilter;
        private static BGFieldManagerA manager;
        private static BGFieldManagerA.AddHandler addHandler;
        /// <summary>
        /// Message from the last failed create; it is cleared when the name, the handler values,
        /// the selected type or the meta changes.
        /// </summary>
        private static string executionError;
        private static BGButtonEffect buttonEffect;
        /// <summary>
        /// Set by Create and Close inside the scroll view, and acted on at the start of the next
        /// OnGUI.
        /// </summary>
        private static bool closeRequest;

        /// <summary>
        /// Built by Init; its closure captures the target meta, the folders and the display mode of
        /// that moment.
        /// </summary>
        private static BGScrollView.DefaultScrollView scrollView;


        /// <summary>
        /// Serialized so CheckValid can find the meta again when lastMeta or the static scroll view
        /// have been lost.
        /// </summary>
        [SerializeField]
        private string lastMetaId;

        private BGMetaObject lastMeta;

        private BGWindowOverlay overlay;

        public static BGFieldManagerA Manager => manager;

        public static BGFieldManagerA.AddHandler AddHandler => addHandler;

        public static FieldDescription CurrentField
        {
            get => currentField;
            set => SetCurrentField(value);
        }

        public static bool Active => instance != null;


        /// <summary>
        /// The overlay can take over drawing, for example during play-mode transitions. An
        /// ExitGUIException is let through after a Repaint so that the restarted GUI pass is drawn.
        /// </summary>
        private void OnGUI()
        {
            if (overlay.BeforeGui()) return;
            try
            {
                BGEditorUtility.UniformStyle(() =>
                {
                    if (!CheckValid())
                    {
                        BGEditorUtility.HelpBox(BGRepo.NoRepoMess, MessageType.Warning);
                        return;
                    }

                    // Closing here, before the scroll view draws, keeps the window from closing in
                    // the middle of its own layout.
                    if (closeRequest)
                    {
                        closeRequest = false;
                        Close();
                        return;
                    }

                    scrollView.Gui();
                });
            }
            catch (ExitGUIException)
            {
                Repaint();
                throw;
            }
        }

        void OnEnable()
        {
            instance = this;
            // Keeps an existing overlay rather than replacing it on each enable.
            overlay ??= new BGWindowOverlay(this);
        }

        void OnDestroy()
        {
            instance = null;
            overlay = null;
            buttonEffect?.Dispose();
            buttonEffect = null;
        }

        /// <summary>
        /// These three hooks set the overlay state for play-mode transitions, and do nothing when
        /// no window is open.
        /// </summary>
        public static void EnteredEditMode()
        {
            if (!Active) return;
            instance.overlay.State = BGWindowOverlay.WindowState.None;
            instance.Repaint();
        }

        public static void ExitingEditMode()
        {
            if (!Active) return;
            instance.overlay.State = BGWindowOverlay.WindowState.EnteringPlayMode;
            instance.Repaint();
        }

        public static void ExitingPlayMode()
        {
            if (!Active) return;
            instance.overlay.State = BGWindowOverlay.WindowState.EnteringEditMode;
            instance.Repaint();
        }

        /// <summary>
        /// Fast path when a scroll view exists and lastMeta is known and not deleted; a null
        /// lastMeta fails the test. Otherwise the id is parsed, looked up first as a table and then
        /// as a view, and Init is called again.
        /// </summary>
        private bool CheckValid()
        {
            if (!BGRepo.Ok) return false;

            if (scrollView != null && lastMeta?.IsDeleted == false) return true;

            if (!BGId.TryParse(lastMetaId, out var id)) return false;
            var meta = (BGMetaObject)BGRepo.I.GetMeta(id);
            meta ??= BGRepo.I.GetView(id);

            if (meta == null) return false;

            Init(meta);
            return true;
        }

        /// <summary>
        /// The utility-window flag is the inverse of the regular-window preference. The drop-down
        /// variant is placed at the mouse position from Event.current, so this must run during a
        /// GUI event.
        /// </summary>
        public static void Open(BGMetaObject meta)
        {
            var instance = GetWindow<BGNewFieldManager>(!BGEditorPrefs.NewFieldInRegularWindow);
            instance.Init(meta);
            if (BGEditorPrefs.NewFieldInRegularWindow) instance.Show();
            else
            {
                var p = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
                instance.ShowAsDropDown(new Rect(p.x, p.y, 2, 2), new Vector2(Width, Height));
            }
        }

        /// <summary>
        /// A view is edited through its DelegateMeta, with types limited by
        /// BGMetaView.IsFieldTypeSupported; localization tables and any other meta kind throw.
        /// </summary>
        private void Init(BGMetaObject metaToSelect)
        {
            titleContent = new GUIContent(Bootstrap.FieldManagerTitle);
            executionError = null;
            lastMeta = metaToSelect;
            lastMetaId = $"{metaToSelect.Id}";

            Func<Type, bool> typeFilter = null;


            BGMetaEntity meta;
            switch (metaToSelect)
            {
                case BGMetaEntity metaEntity:
                {
                    if (metaEntity.IsLocalization()) throw new Exception(Bootstrap.WrongMessPrefix + metaEntity.GetType().FullName);

                    meta = metaEntity;
                    break;
                }
                case BGMetaView view:
                    meta = view.DelegateMeta;
                    typeFilter = BGMetaView.IsFieldTypeSupported;
                    break;
                default:

                    throw new Exception(Bootstrap.WrongMessPrefix + metaToSelect.GetType().FullName);
            }

            //reset type if not acceptable as new view field
            if (typeFilter != null)
            {
                // A type chosen earlier that the view does not support is dropped.
                if (currentField?.FieldType != null && !typeFilter(currentField.FieldType)) currentField = null;
            }

            // Folders are computed once per Init; the type filter only affects how they are drawn.
            var folders = GetFieldDescriptors(typeFilter);

            // Widest folder name, at least 10, used as the width of the folder-label column in
            // every row.
            var maxWidth = 10f;
            foreach (var folder in folders)
            {
                var w = BGStyle.TableBack.CalcSize(new GUIContent(folder.Name)).x;
                if (w > maxWidth) maxWidth = w;
            }

            var focus = new BGTableFocusController.TransferFocus();

            var regular = BGEditorPrefs.NewFieldInRegularWindow;

            scrollView = new BGScrollView.DefaultScrollView(() =>
            {
                BGEditorUtility.Vertical(() =>
                {
                    BGEditorUtility.Horizontal(() =>
                    {
                        //left
                        BGEditorUtility.Vertical(() =>
                        {
                            //name field
                            BGEditorUtility.Horizontal(() =>
                            {
                                GUILayout.Label(Bootstrap.FieldManagerBuildForPrefix, BGStyle.TableName);
                                // The target button is disabled in drop-down mode and works only
                                // in the regular window.
                                using (BGUsingEditor.DisableGUI(!regular))
                                {
                                    BGEditorUtility.Label(Bootstrap.FieldManagerBuildForText);
                                    if (BGEditorUtility.Button(meta.Name))
                                    {
                                        // The popup lists tables and views; picking one closes the
                                        // popup and runs Init again, which replaces the scroll
                                        // view.
                                        var list = new MetaList(meta)
                                        {
                                            HeightProvider = () => 400
                                        };
                                        BGPopup.Popup(Bootstrap.FieldManagerSelectMeta, 300, 400, popup =>
                                            {
                                                // The popup body runs on every GUI pass, so ??=
                                                // assigns the selection handler only once.
                                                list.OnSelect ??= m =>
                                                {
                                                    popup.Close();
                                                    Init(m);
                                                };
                                                list.Gui();
                                            }
                                        );
                                    }
                                }

                                GUILayout.FlexibleSpace();
                            });

                            //field-type-filter
                            BGEditorUtility.Vertical(BGStyle.TableBack, () =>
                            {
                                using (BGUsingEditor.LabelWidth(50))
                                {
                                    focus.Start();
                                    // This first text field holds the new field's name, not the
                                    // type filter; editing it clears a stale error.
                                    var filter = EditorGUILayout.TextField(Bootstrap.NameLabelText, newFieldName, BGStyle.Editor_textField);
                                    if (!string.Equals(filter, newFieldName))
                                    {
                                        newFieldName = filter;
                                        executionError = null;
                                    }

                                    focus.End();

                                    BGEditorUtility.Horizontal(() =>
                                    {
                                        GUILayout.Label(Bootstrap.FieldManagerTypeText, BGStyle.Editor_label, GUILayout.Width(50));

                                        // The type label turns red while no field type is chosen.
                                        var s = currentField != null ? BGStyle.Editor_label : new GUIStyle(BGStyle.Editor_label) { normal = { textColor = Color.red } };
                                        GUILayout.Label(currentField == null ? Bootstrap.NoFieldType : currentField.Name, s);
                                    });

                                    BGEditorUtility.Horizontal(() =>
                                    {
                                        GUILayout.Label(new GUIContent(Bootstrap.FilterLabelText, Bootstrap.FilterLabelTip),
                                            !string.IsNullOrEmpty(fieldTypeFilter) ? new GUIStyle(BGStyle.Editor_label) { normal = { textColor = Color.red } } : BGStyle.Editor_label, GUILayout.Width(100));
                                        // A changed filter exits the GUI pass at once, so the next
                                        // pass lays out the folders with the new filter.
                                        var filter = EditorGUILayout.TextField(fieldTypeFilter, BGStyle.Editor_textField, GUILayout.ExpandWidth(true));
                                        if (!String.Equals(filter, fieldTypeFilter))
                                        {
                                            fieldTypeFilter = filter;
                                            GUIUtility.ExitGUI();
                                        }

                                        using (BGUsingEditor.DisableGUI(string.IsNullOrEmpty(fieldTypeFilter)))
                                        {
                                            if (BGEditorUtility.Button(Bootstrap.FilterClearText, 60))
                                            {
                                                ResetFilter();
                                                BGEditorUtility.ExitGui();
                                            }
                                        }

                                        GUILayout.FlexibleSpace();
                                    });
                                }
                            });
                        }, GUILayout.Width(319));

                        GUILayout.Space(2);

                        //right
                        BGEditorUtility.Vertical(() =>
                            {
                                BGEditorUtility.Horizontal(() =>
                                {
                                    GUILayout.FlexibleSpace();
                                    // Saves the opposite display mode, closes this window and
                                    // opens a new one for the same meta.
                                    if (BGEditorUtility.Button(new GUIContent(Bootstrap.UsePopupPrefix + (regular ? Bootstrap.UsePopupWin : Bootstrap.UsePopupReal), Bootstrap.UsePopupTip))) CloseAndSwitchTo(!regular, () => Open(meta));
                                    GUILayout.Label(Bootstrap.FieldManagerValuesPrefix, BGStyle.TableName);
                                });
                                BGEditorUtility.Vertical(BGStyle.TableBack, () =>
                                    {
                                        // Value controls appear only when a type is chosen and its
                                        // add handler has a GUI; any change made there clears the
                                        // previous error.
                                        if (manager != null && addHandler is { HasGUI: true } && currentField != null)
                                        {
                                            EditorGUI.BeginChangeCheck();
                                            addHandler.OnGui(meta, currentField.FieldType);
                                            if (EditorGUI.EndChangeCheck()) executionError = null;
                                        }
                                        else GUILayout.Label(Bootstrap.Empty, BGStyle.Editor_label);
                                    }
                                );
                            }
                            , GUILayout.Width(479));
                    });

                    BGEditorUtility.Horizontal(() =>
                    {
                        // The first non-null message wins: the last error, then the name checks,
                        // then a duplicate name in the meta, then a missing type. Any message
                        // disables both create buttons.
                        var mess = executionError ?? BGMetaObject.CheckName(newFieldName) ?? BGUtil.CheckNameForNewMetaObject(newFieldName);
                        if (mess == null)
                        {
                            if (meta.HasField(newFieldName)) mess = Bootstrap.NameExistsPrefix + newFieldName + Bootstrap.NameExistsSuffix;
                            else if (currentField == null) mess = Bootstrap.NoCurrentFieldType;
                        }

                        if (mess != null) GUILayout.Label(mess, BGStyle.Attention);
                        else GUILayout.FlexibleSpace();

                        using (BGUsingEditor.DisableGUI(mess != null || manager == null))
                        {
                            const int width = 80;

                            var create = false;
                            var createAndClose = false;
                            if (GUILayout.Button(Bootstrap.CreateText, BGStyle.Button, GUILayout.Width(100))) create = true;

                            // Process takes the field by ref, so it can set buttonEffect to null.
                            buttonEffect?.Process(ref buttonEffect, 0, GUILayoutUtility.GetLastRect());

                            if (GUILayout.Button(Bootstrap.CreateCloseText, BGStyle.Button, GUILayout.Width(width)))
                            {
                                create = createAndClose = true;
                            }

                            // With an add handler the handler creates the field, perhaps using
                            // values entered in its GUI; without one the field is built directly
                            // from the chosen type. The repository window's pane config is rebuilt
                            // for the meta afterwards.
                            if (create)
                            {
                                try
                                {
                                    if (addHandler != null) addHandler.AddField(meta, newFieldName, currentField.FieldType);
                                    else BGUtil.Create<BGField>(currentField.FieldType, false, meta, newFieldName);

                                    if (BGRepoWindow.Active) BGRepoWindow.Instance.TabbedView.PaneConfig.Rebuild(meta);

                                    // Create and Close only requests the close. Plain Create keeps
                                    // the name, so pressing it again is blocked by the
                                    // duplicate-name check.
                                    if (createAndClose) closeRequest = true;
                                    else
                                    {
                                        buttonEffect?.Dispose();
                                        buttonEffect = new BGButtonEffect(instance, 0);

                                        BGRepoWindow.RepaintInstance();
                                    }
                                }
                                catch (Exception e)
                                {
                                    // ExitGUIException is Unity's way of aborting a GUI pass and
                                    // must propagate; other failures are shown under the buttons
                                    // and logged.
                                    if (e is ExitGUIException) throw;
                                    executionError = BGEditorUtility.GetMessage(e);
                                    Debug.LogException(e);
                                }
                            }
                        }
                    });

                    GUILayout.Space(1);
                    // Clicking a type cell clears the error, selects the type, consumes the mouse
                    // event and exits the GUI pass.
                    for (var i = 0; i < folders.Count; i++)
                    {
                        ShowFolder(folders[i], maxWidth, currentField, field =>
                        {
                            executionError = null;
                            SetCurrentField(field);
                            Event.current.Use();
                            BGEditorUtility.ExitGui();
                        });
                    }

                    GUILayout.FlexibleSpace();
                });
            }, false, false);
        }

        /// <summary>
        /// The preference is stored before Close, so the action, here Open, uses the new mode.
        /// </summary>
        private void CloseAndSwitchTo(bool regular, Action action)
        {
            BGEditorPrefs.NewFieldInRegularWindow = regular;
            Close();
            action();
        }


        /// <summary>
        /// Clears the type filter by setting it to Bootstrap.Empty.
        /// </summary>
        public static void ResetFilter() => fieldTypeFilter = Bootstrap.Empty;

        /// <summary>
        /// A null field clears the type, manager and handler together; otherwise the manager is
        /// looked up by field type and asked for its add handler.
        /// </summary>
        private static void SetCurrentField(FieldDescription field)
        {
            if (field == null)
            {
                manager = null;
                addHandler = null;
                currentField = null;
                return;
            }

            manager = BGFieldManagerA.GetManager(field.FieldType);
            addHandler = manager.GetAddHandler();
            currentField = field;
        }

        /// <summary>
        /// Scans BGField.FieldTypes and skips types that lack a descriptor attribute, have an empty
        /// name, carry a deprecation note or are rejected by the filter. A repeated display name
        /// throws BGException. A null Folder groups the type under Bootstrap.Empty. Folders are
        /// sorted by ordinal name, and fields keep scan order.
        /// </summary>
        public static List<FolderWithFieldsDescription> GetFieldDescriptors(Func<Type, bool> filter = null)
        {
            var name2Folder = new Dictionary<string, FolderWithFieldsDescription>();
            var checkUniqueNameset = new HashSet<string>();
            BGField.FieldTypes.ForEach(type =>
            {
                if (!BGUtil.HasAttribute<BGField.FieldDescriptor>(type)) return;
                var attribute = BGEditorUtility.GetAttribute<BGField.FieldDescriptor>(type)!;
                if (string.IsNullOrEmpty(attribute.Name)) return;
                if (!string.IsNullOrEmpty(attribute.DeprecatedNote)) return; //deprecated
                if (filter != null && !filter(type)) return;


                var name = attribute.Name;
                if (!checkUniqueNameset.Add(name)) throw new BGException(Bootstrap.FieldNotUnique, name, type.FullName);

                var folderName = attribute.Folder ?? Bootstrap.Empty;
                if (!name2Folder.TryGetValue(folderName, out var folder))
                {
                    folder = new FolderWithFieldsDescription(folderName);
                    name2Folder.Add(folderName, folder);
                }

                folder.Fields.Add(new FieldDescription(name, type, attribute.ManagerType));
            });

            var result = name2Folder.Values.ToList();
            result.Sort((f1, f2) => string.CompareOrdinal(f1.Name, f2.Name));

            return result;
        }

        /// <summary>
        /// Draws one folder as rows of type cells after a folder-label column, and skips the folder
        /// when the filter hides all of its types.
        /// </summary>
        public static void ShowFolder(FolderWithFieldsDescription folder, float folderWidth, FieldDescription cField, Action<FieldDescription> onSelect)
        {
            var filterOn = !string.IsNullOrEmpty(fieldTypeFilter);
            if (filterOn)
            {
                if (folder.Fields.All(description => !ComplyToFilter(description))) return;
            }

            BGEditorUtility.Horizontal(() =>
            {
                var l = GUILayout.Height(BGEditorUtility.MinRowHeight);
                var back = BGStyle.TableBack;
                GUILayout.Label(Bootstrap.Empty, back, GUILayout.Width(folderWidth), l);
                var lastRect = GUILayoutUtility.GetLastRect();

                var columnWidth = folderWidth;

                // h counts the rows this folder uses; the folder label is stretched over all of
                // them at the end.
                var h = 1;
                foreach (var description in folder.Fields)
                {
                    if (filterOn && !ComplyToFilter(description)) continue;
                    var fieldWidth = BGStyle.CellButtonNoValueLB.CalcSize(new GUIContent(description.Name)).x;
                    var newColumnWidth = columnWidth + fieldWidth;
                    // Wrap example with Width 800 and folderWidth 100: cells of 300 and 250 reach
                    // 650, and a 200 cell would make 850, so 150 of padding closes the row and the
                    // new row starts at 100+200=300, with h=2.
                    if (newColumnWidth > Width)
                    {
                        h++;
                        GUILayout.Label(Bootstrap.Empty, BGStyle.CellNoValue, GUILayout.Width(Width - columnWidth), l);
                        EditorGUILayout.EndHorizontal();
                        EditorGUILayout.BeginHorizontal();
                        GUILayout.Label(Bootstrap.Empty, back, GUILayout.Width(folderWidth), l);
                        columnWidth = folderWidth + fieldWidth;
                    }
                    else columnWidth = newColumnWidth;

                    var selected = cField != null && string.Equals(description.Name, cField.Name);
                    var style = BGStyle.CellLB;
                    if (selected) style = BGStyle.CellSelected;
                    GUILayout.Label(description.Name, style, GUILayout.Width(fieldWidth), l);
                    var fieldRect = GUILayoutUtility.GetLastRect();
                    EditorGUIUtility.AddCursorRect(fieldRect, MouseCursor.Link);
                    // Selection happens on mouse down inside the cell and only when the cell is
                    // not already the static current field, compared by reference.
                    if (Event.current.type == EventType.MouseDown && fieldRect.Contains(Event.current.mousePosition) && currentField != description)
                    {
                        onSelect(description);
                    }
                }

                // Pads the last row out to Width so rows line up.
                if (columnWidth < Width) GUILayout.Label(Bootstrap.Empty, BGStyle.CellNoValue, GUILayout.Width(Width - columnWidth), l);

                // The first folder-label cell is redrawn with the folder name at the combined
                // height of h rows.
                lastRect.height = BGEditorUtility.MinRowHeight * h;
                GUI.Label(lastRect, folder.Name, back);
            });
        }


        /// <summary>
        /// Case-insensitive substring match on the display name; it is called only while the filter
        /// is non-empty.
        /// </summary>
        private static bool ComplyToFilter(FieldDescription description) => description.Name.IndexOf(fieldTypeFilter, StringComparison.OrdinalIgnoreCase) != -1;


        /// <summary>
        /// Popup list of tables and views for picking another target. Localization tables are left
        /// out, and names are matched by case-sensitive substring.
        /// </summary>
        private class MetaList : BGListView<BGMetaObject>
        {
            private string filter;
            /// <summary>
            /// Reused between Provider calls and cleared first, so earlier results do not pile up.
            /// </summary>
            private readonly List<BGMetaObject> result = new List<BGMetaObject>();
            private readonly BGTableFocusController.TransferFocus focus = new BGTableFocusController.TransferFocus();

            /// <summary>
            /// When the window targets a view, the selected entry passed here is the view's
            /// delegate table.
            /// </summary>
            public MetaList(BGMetaEntity selected) : base(Bootstrap.FieldManagerMetaList, null, selected)
            {
                Provider = () =>
                {
                    result.Clear();

                    BGRepo.I.ForEachMeta(
                        meta => result.Add(meta),
                        m => (string.IsNullOrEmpty(filter) || m.Name.IndexOf(filter) != -1) && !m.IsLocalization()
                    );
                    BGRepo.I.ForEachView(
                        view => result.Add(view),
                        m => string.IsNullOrEmpty(filter) || m.Name.IndexOf(filter) != -1
                    );


                    return result;
                };
            }

            public override void Gui()
            {
                using (BGUsingEditor.LabelWidth(60))
                {
                    // The typed filter is stored and read by Provider the next time the list is
                    // built.
                    focus.Transfer(() => BGEditorUtility.TextField(Bootstrap.NameLabelText, filter, s =>
                    {
                        filter = s;
                    }));
                }

                base.Gui();
            }
        }
    }
}
