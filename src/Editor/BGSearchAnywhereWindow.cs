/*
 * Editor window that hosts the search bar, the search options popup and the shared search result
 * view, and lets matched values be edited and the repo saved from here. The result object is
 * static, so matches outlive the window, and OnEnable copies the last request's options back into
 * the window's fields. Between OnEnable and OnDisable the window listens to repo change events to
 * mark unsaved changes. Each OnGUI pass loads the repo if needed and turns editing off in delta
 * mode. It then builds a new request when Search is pressed and draws the result.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSearchAnywhereWindow : EditorWindow
    {
        /// <summary>
        /// Set in OnEnable and cleared in OnDisable, so it is null while no window is enabled.
        /// </summary>
        public static BGSearchAnywhereWindow Instance;

        /// <summary>
        /// Shared by all instances and kept across closing and reopening the window.
        /// </summary>
        private static readonly BGSearchAnywhereResult Result = new BGSearchAnywhereResult();

        private string filter;
        private bool skipIds;
        private bool skipNames;
        private bool skipNonStringFields;
        private bool skipRelationFields;
        private bool caseSensitive;
        /// <summary>
        /// True after a repo change since the last save; it picks the Save! or saved label.
        /// </summary>
        private bool repoChanged;
        private BGWindowOverlay overlay;
        /// <summary>
        /// Decides the red style of the Filter button; the case flag is not counted.
        /// </summary>
        public bool HasSettings
        {
            get { return skipIds || skipNames || skipNonStringFields || skipRelationFields; }
        }

        public static void Open()
        {
            var window = GetWindow<BGSearchAnywhereWindow>();

            // A newly opened window takes over the repo window's unsaved state, if that window is
            // open.
            if (BGRepoWindow.Active) window.repoChanged = BGRepoWindow.Instance.RepoChanged;

            window.Show();
        }

        private static bool DeltaMode
        {
            get
            {
                return BGDeltaManager.Ok;
            }
        }

        private void OnEnable()
        {
            titleContent = new GUIContent("Search Anywhere", "Search in all tables and fields");
            if (Result.LastRequest != null)
            {
                var lastRequest = Result.LastRequest;
                // An empty last filter leaves the current field value as it is.
                if (!string.IsNullOrEmpty(lastRequest.Filter))
                    filter = lastRequest.Filter;

                skipIds = lastRequest.SkipIds;
                skipNames = lastRequest.SkipNames;
                skipNonStringFields = lastRequest.SkipNonStringFields;
                skipRelationFields = lastRequest.SkipRelationFields;
                caseSensitive = lastRequest.CaseSensitive;
            }

            overlay=new BGWindowOverlay(this);

            // Editing follows the stored preference; the setter refreshes the results only if the
            // value changed.
            Result.EditingIsEnabled = BGEditorPrefs.EnableEditInSearchWindow;

            // Paired with the unsubscribe in OnDisable, so a disabled window stops receiving
            // change events.
            BGRepo.DefaultEvents.OnAnyChange += DetectChange;
            Instance = this;
        }

        private void OnDisable()
        {
            BGRepo.DefaultEvents.OnAnyChange -= DetectChange;
            repoChanged = false;
            Instance = null;
            overlay = null;
        }

        private void DetectChange(object sender, BGEventArgsAnyChange e)
        {
            // Changes raised while the repo is loading are not counted as edits.
            if (BGRepo.IsLoading) return;
            repoChanged = true;
            Repaint();
        }

        private void OnGUI()
        {
            // When the overlay takes this pass, nothing else is drawn.
            if (overlay.BeforeGui()) return;

            if (!BGRepo.DefaultRepoLoaded)
            {
                BGRepo.Load();
            }

            if (!BGRepo.Ok)
            {
                BGEditorUtility.HelpBox("There is no repo (or repo is broken) in the project. Please select DB in project tree in the bottom left corner. Or select or create DB in DB manager. See BGDatabase Help for more details", MessageType.Error);
                return;
            }

            var deltaMode = DeltaMode;

            // In delta mode editing is forced off on the result and the pass stops at ExitGui; the
            // stored preference itself is left unchanged.
            if (deltaMode && Result.EditingIsEnabled)
            {
                Result.EditingIsEnabled = false;
                BGEditorUtility.ExitGui();
            }

            try
            {
                BGEditorUtility.UniformStyle(() =>
                {
                    BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
                    {
                        //filter
                        using (BGUsingEditor.LabelWidth(40))
                        {
                            BGEditorUtility.TextField(new GUIContent("Search"), filter, v => filter = v,
                                GUILayout.Width(200));
                        }

                        //skip-n-case
                        if (GUILayout.Button("Filter...", HasSettings
                            ? BGStyle.SettingsRed
                            : BGStyle.Settings))
                            OpenSettings();

                        //search
                        using (BGUsingEditor.DisableGUI(string.IsNullOrEmpty(filter)))
                        {
                            // The button is disabled while the filter is empty; a press copies the
                            // current filter and option fields into a new request.
                            if (BGEditorUtility.Button("Search", BGEditorUtility.Btn.Width80))
                            {
                                //search
                                Result.Search(new BGSearchAnywhereResult.SearchRequest(filter, caseSensitive, skipIds, skipNames, skipNonStringFields,
                                    skipRelationFields));
                            }
                        }

                        if (deltaMode)
                        {
                            BGEditorUtility.Label("DELETA MODE");
                        }
                        else
                        {
                            //editing
                            BGEditorUtility.Toggle(new GUIContent("Edit", "Enable editing values"),
                                BGEditorPrefs.EnableEditInSearchWindow,
                                b =>
                                {
                                    // The toggle writes the preference and applies it to the
                                    // shared result, which rebuilds its tables on a change.
                                    BGEditorPrefs.EnableEditInSearchWindow = b;
                                    Result.EditingIsEnabled = b;
                                }, GUILayout.Width(44));
                        }

                        if (Result.EditingIsEnabled)
                        {
                            // Shown only with editing on: a warning while changes are unsaved,
                            // otherwise a saved label whose style depends on whether the repo
                            // window is open.
                            if (repoChanged)
                            {
                                GUILayout.Label("Save!", BGStyle.Attention, GUILayout.ExpandWidth(true), GUILayout.Height(19));
                            }
                            else
                            {
                                GUILayout.Label("saved", BGRepoWindow.Active ? BGStyle.AttentionPositive : BGStyle.LabelGray, GUILayout.ExpandWidth(true),
                                    GUILayout.Height(19));
                            }

                            if (BGEditorUtility.Button("Save", BGEditorUtility.Btn.Width79))
                            {
                                // In play mode a save needs confirmation unless that warning is
                                // turned off in preferences; declining saves nothing.
                                if (EditorApplication.isPlaying)
                                {
                                    if (BGEditorPrefs.DisableRuntimeWarningsOnSave ||
                                        BGEditorUtility.Confirm("You are trying to save database in run-time. It's not advised, because such changes are not serializable and will disappear after you exit the application. Modify your in-game database without saving via BGRepo.I.EditRepo() method. Please think twice before saving"))
                                    {
                                        SaveRepo();
                                    }
                                }
                                else
                                {
                                    SaveRepo();
                                }
                            }
                        }
                        else
                        {
                            GUILayout.FlexibleSpace();
                        }
                    });
                    Result.Gui();
                });
            }
            catch(ExitGUIException)
            {
                // ExitGUIException ends a Unity GUI pass, so the window asks for another paint and
                // rethrows for Unity to handle it.
                Repaint();
                throw;
            }
        }

        private void SaveRepo()
        {
            BGRepoSaver.SaveAndMarkAsSaved();
            // Clearing the flag after saving turns the label back to saved.
            repoChanged = false;
        }

        private void OpenSettings()
        {
            // The toggles write straight into the window's fields and take effect only on the next
            // Search press, when the request is built.
            BGPopup.Popup("Search Filters", 400, 200, popup =>
            {
                BGEditorUtility.TabPanel("Filters", () =>
                {
                    BGEditorUtility.EditorToggle("Skip ID", skipIds, v => skipIds = v);
                    BGEditorUtility.EditorToggle("Skip Name field", skipNames, v => skipNames = v);
                    BGEditorUtility.EditorToggle("Skip non-string fields", skipNonStringFields, v => skipNonStringFields = v);
                    BGEditorUtility.EditorToggle("Skip Relation fields", skipRelationFields, v => skipRelationFields = v);
                });

                BGEditorUtility.TabPanel("Settings", () =>
                {
                    BGEditorUtility.EditorToggle("Case sensitive", caseSensitive, v => caseSensitive = v);
                });
            });
        }

        public void Reset()
        {
            // Clears the unsaved flag without saving anything.
            repoChanged = false;
        }

        public void ResetAndRepaint()
        {
            Reset();
            Repaint();
        }

        public void SetOverlayState(BGWindowOverlay.WindowState overlayState)
        {
            // The overlay is null after OnDisable, so the state is stored only while the window is
            // enabled; a repaint is requested in either case.
            if (overlay != null) overlay.State = overlayState;
            Repaint();
        }
    }
}
