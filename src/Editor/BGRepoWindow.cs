/*
 * Runs the main editor window for the repo: one shared instance draws a toolbar, tabbed views and
 * overlays, and it saves or reloads the repo and its settings. OnEnable calls Init, which builds
 * the helpers, the two savers and the tab view and then subscribes to repo events. The first OnGUI
 * pass forces the repo and settings to load, restores saved tab state and ends that pass, so the
 * next pass starts from a clean layout. The savers track unsaved changes; the static
 * Entered/Exiting methods reset them and re-subscribe around play-mode changes. UI state is copied
 * into a serialized state object before serialization and read back on the first GUI pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGRepoWindow : EditorWindow, ISerializationCallbackReceiver, BGWindowWithAttenuation
    {
        /// <summary>
        /// The single window that the static members act on. OnEnable sets it and OnDisable clears
        /// it, so Active reports whether a window is open.
        /// </summary>
        private static BGRepoWindow activeWindow;

        public static BGRepoWindow Instance
        {
            get
            {
                // Lazily finds or creates the window on first access and turns on mouse
                // enter/leave events for it.
                if (activeWindow == null)
                {
                    activeWindow = GetWindow<BGRepoWindow>(null, false);
                    activeWindow.wantsMouseEnterLeaveWindow = true;
                }
                return activeWindow;
            }
        }

        public static bool Active { get => activeWindow != null; }

        public bool RepoChanged { get => repoSaver.Changed; }

        public bool SettingsChanged { get => settingsSaver.Changed; }

        /// <summary>
        /// Picks one of four icons: the skin setting chooses the resource set and the editor's pro
        /// skin chooses dark or light within it.
        /// </summary>
        private static GUIContent CreateTitleContent() => new GUIContent(Consts.Title, BGStyle.GuiSkin == BGGuiSkin.Light
            ? EditorGUIUtility.isProSkin ? BGBinaryResourcesLight.BGWindowIconDark.Texture : BGBinaryResourcesLight.BGWindowIconLight.Texture
            : EditorGUIUtility.isProSkin ? BGBinaryResourcesDark.BGWindowIconDark.Texture : BGBinaryResourcesDark.BGWindowIconLight.Texture
            );

        private static GUIStyle explorerLabelStyle;

        /// <summary>
        /// Built once and cached; ResetStyles clears the cache so the next call picks up the
        /// current skin's text color.
        /// </summary>
        internal static GUIStyle ExplorerLabelStyle() => explorerLabelStyle ?? (explorerLabelStyle = new GUIStyle
        {
            stretchWidth = true,
            alignment = TextAnchor.MiddleCenter,
            fontSize = 11,
            normal = { textColor = BGStyle.GuiSkin == BGGuiSkin.Light ? new Color(0.38f, 0.38f, 0.38f) : new Color(0.68f, 0.68f, 0.68f) }
        });

        private BGRepoTabbedView tabbedView;

        # region persistent state
        /// <summary>
        /// Not serialized, so after a domain reload both flags are false and AttachListeners
        /// subscribes again instead of trusting stale state.
        /// </summary>
        [NonSerialized]
        private bool repoListenersAttached;
        [NonSerialized]
        private bool settingsListenersAttached;
        private BGSettingsSaver settingsSaver;
        private BGRepoSaver repoSaver;

        /// <summary>
        /// Serialized so the selected tab and per-view state survive serialization; SaveGuiState
        /// fills it and RestoreGuiState reads it.
        /// </summary>
        [SerializeField]
        private BGRepoGuiState guiState = new BGRepoGuiState();
        # endregion

        /// <summary>
        /// Copied from editor prefs by ReadRepaintSetting; when set, OnGUI asks for a repaint on
        /// every pass while playing.
        /// </summary>
        private bool repaintInPlayMode;
        private BGRepoWindowCodeGen codeGen;
        private BGRepoWindowExportImport exportImport;

        public BGRepoTabbedView TabbedView { get => tabbedView; }

        public BGWindowOverlay Overlay { get => overlay; }

        //window has focus?
        public static bool HasFocus => focusedWindow == Instance;

        private BGWindowOverlay overlay;
        /// <summary>
        /// Set by Init and cleared on the first OnGUI pass, which does the loading and state
        /// restore that cannot run earlier.
        /// </summary>
        private bool firstGui;

        //attenuate gui?
        private bool attenuate;
        public bool Attenuate { get => attenuate; set => attenuate = value; }

        private static Texture2D attenuationTexture;

        /// <summary>
        /// Set after the first-pass setup; the next OnGUI clears it and, on a repaint event, only
        /// requests another repaint and draws nothing.
        /// </summary>
        private bool repaintPending;

        /// <summary>
        /// Lazily creates a cached 1x1 texture: white at 30% alpha when the skin pref is 1,
        /// otherwise black at 30%; OnGUI stretches it over the whole window to dim it.
        /// </summary>
        private static Texture2D AttenuationTexture() => BGEditorUtility.Texture1X1(ref attenuationTexture, () => BGEditorPrefs.GuiSkin == 1 ? new Color(1, 1, 1, 0.3f) : new Color(0, 0, 0, 0.3f));

        //store as much ui state as possible in this method
        public void OnBeforeSerialize()
        {
            SaveGuiState();
        }

        //cash all the ui stuff
        private void SaveGuiState()
        {
            // Nothing to save before Init has built the tab view. Exceptions from views are
            // swallowed so serialization is never interrupted.
            if (tabbedView == null)
                return;
            try
            {
                guiState.ActiveTab = tabbedView.SelectedTab;
                // Only views that implement the state interface write into guiState; other views
                // are skipped.
                foreach (var view in tabbedView.Views)
                    if (view is BGRepoGuiState.Statable statable)
                        statable.To(guiState);
            }
            catch { }
        }

        public void OnAfterDeserialize()
        {
        }

        //restore gui state
        private void RestoreGuiState()
        {
            // Without a loaded repo and settings the views have nothing to restore into, so the
            // saved state stays in guiState unused.
            if (!BansheeGz.BGDatabase.BGRepo.Ok || !BGSettingsEditor.Ok) return;

            tabbedView.SelectedTab = guiState.ActiveTab;
            // Each view restores on its own, and a failure in one does not stop the others.
            foreach (var view in tabbedView.Views)
                if (view is BGRepoGuiState.Statable statable)
                    try
                    {
                        statable.From(guiState);
                    }
                    catch (Exception) { }
        }

        /// <summary>
        /// Filled once by the static constructor; it stays null if that scan throws, and then the
        /// menu button is hidden.
        /// </summary>
        private static readonly List<Type> menuItemTypes;

        private void OnLostFocus()
        {
            Repaint();
        }

        private void OnEnable()
        {
            // activeWindow is set in finally, so the window is registered even if the plugin
            // update or Init throws.
            try
            {
                //notify remote plugins 
                BGPluginsManager.RemoteUpdate();
                Init();
            }
            finally
            {
                activeWindow = this;
            }
        }

        /// <summary>
        /// Also called from MainGui when the tab view is missing. Helpers are created only once,
        /// but both savers and the tab view are rebuilt on every call.
        /// </summary>
        private void Init()
        {
            if (overlay == null)
                overlay = new BGWindowOverlay(this);

            if (codeGen == null)
                codeGen = new BGRepoWindowCodeGen();

            if (exportImport == null)
                exportImport = new BGRepoWindowExportImport();

            // Chooses a first skin pref from the editor's pro skin setting when none is stored
            // yet.
            if (!BGEditorPrefs.HasGuiSkin)
                BGEditorPrefs.GuiSkin = EditorGUIUtility.isProSkin ? 1 : 0;

            ReadRepaintSetting();

            InitStyles();

            //precompiled db scripts usually access repo in edit mode, so we need to tell them to wait
            BansheeGz.BGDatabase.BGUtil.IsAboutToStartInEditor =
                !EditorApplication.isPlaying && EditorApplication.isPlayingOrWillChangePlaymode;

            titleContent = CreateTitleContent();

            //listeners
            settingsSaver = new BGSettingsSaver(Repaint);
            repoSaver = new BGRepoSaver(this, Repaint);

            wantsMouseMove = true;

            //dispose previous
            tabbedView?.Dispose();
            tabbedView = new BGRepoTabbedView();
            minSize = new Vector2(400, 200);

            firstGui = true;

            // Must follow the saver creation above, because attaching calls Attach on the new
            // savers.
            AttachListeners();

            //do not need it no more
            BansheeGz.BGDatabase.BGUtil.IsAboutToStartInEditor = false;
        }

        //entry point
        private void OnGUI()
        {
            // Second half of the first-pass handshake: the pass right after setup is used only to
            // request a clean repaint.
            if (repaintPending)
            {
                repaintPending = false;
                if (BGEditorUtility.EventIsRepaint)
                {
                    Repaint();
                    return;
                }
            }

            // The overlay can take over the pass, for example while loading or switching play
            // mode; then nothing else is drawn.
            if (overlay.BeforeGui())
                return;

            //default repo wasn't found 
            if (string.Equals(BansheeGz.BGDatabase.BGRepo.DefaultRepoErrorOnLoad, Consts.Error_CodeGen_Settings_Class_NotFound))
                BansheeGz.BGDatabase.BGRepo.Load();

            if (firstGui)
            {
                // Reading these properties forces the repo and settings to load before any view
                // touches them.
                firstGui = false;

                //init here (because all asset are not initialized in some cases when window is alive)
                var i = BansheeGz.BGDatabase.BGRepo.I;
                var _ = BGSettingsEditor.Model;

                //wait for all repo listeners to attach themselves
                BGDeltaManager.OnEnable();

                RestoreGuiState();
                repaintPending = true;
                // Throws ExitGUIException to end this pass, because the layout begun so far no
                // longer matches the restored state.
                GUIUtility.ExitGUI();
            }

            // The title image can be lost while the window stays open, so it is rebuilt whenever
            // it is missing.
            if (titleContent == null || titleContent.image == null)
                titleContent = CreateTitleContent();

            //repo is ok?
            bool repoOk = BansheeGz.BGDatabase.BGRepo.Ok;

            //Landing page?
            if (!repoOk && Consts.Error_CodeGen_Settings_Class_NotFound.Equals(BansheeGz.BGDatabase.BGRepo.DefaultRepoErrorOnLoad))
                BGLandingPage.Gui();
            else
                //overall main - draw main content
                MainGui(repoOk);

            //so autosave will work
            if (repaintInPlayMode && Application.isPlaying) Repaint();

            // Dimming is drawn last and only on repaint events, so it covers everything drawn in
            // this pass.
            if (Attenuate && BGEditorUtility.EventIsRepaint)
                GUI.DrawTextureWithTexCoords(new Rect(Vector2.zero, position.size), AttenuationTexture(), new Rect(0, 0, 1, 1));
        }

        private void MainGui(bool repoOk)
        {
            //init if needed 
            if (tabbedView == null)
                Init();

            // Listeners skipped earlier (for example after leaving play mode, or while the repo
            // failed to load) are attached once the repo is ok.
            if (!repoListenersAttached && repoOk)
                AttachListeners();

            try
            {
                BGEditorUtility.UniformStyle(() =>
                    {
                        BGEditorUtility.Horizontal(() =>
                            {
                                //Reload
                                if (BGEditorUtility.Button(Consts.btn_Reload_lbl, 52))
                                    BGEditorUtility.Confirm(Consts.Msg_Reload_repo_from_file, Reload);

                                //validations
                                if (repoOk)
                                    BGValidation.ControlsGui(tabbedView);

                                //search button
                                if (BGEditorUtility.Button(new GUIContent(Consts._, Consts.btn_Search_tt), 22))
                                    BGSearchAnywhereWindow.Open();

                                // The button has no real label; on repaint events the search icon
                                // is fitted into the rect the button just used. The help button
                                // below works the same way.
                                if (BGEditorUtility.EventIsRepaint)
                                {
                                    var texture = BGBinaryResources.BGSearch.Texture;
                                    GUI.DrawTexture(BGEditorUtility.Fit(GUILayoutUtility.GetLastRect(),
                                            new Vector2(texture.width, texture.height)),
                                        texture);
                                }

                                //help button
                                if (BGEditorUtility.Button(new GUIContent(Consts._, Consts.btn_Help_tt), 22))
                                    Application.OpenURL(Consts.Url_doc);

                                if (BGEditorUtility.EventIsRepaint)
                                {
                                    var texture = BGBinaryResources.BGHelp.Texture;
                                    GUI.DrawTexture(BGEditorUtility.Fit(GUILayoutUtility.GetLastRect(),
                                            new Vector2(texture.width, texture.height)),
                                        texture);
                                }

                                //menu items
                                if (menuItemTypes?.Count > 0 && BGEditorUtility.Button(new GUIContent(Consts.btn_Menu_lbl, Consts.btn_Menu_tt), 48))
                                {
                                    var menu = new GenericMenu();
                                    BGEditorUtility.AddMenuItems<BGMenuItemRepo, BansheeGz.BGDatabase.BGRepo>(menu, false,
                                        BansheeGz.BGDatabase.BGRepo.I);
                                    menu.ShowAsContext();
                                }

                                //maybe codegen?
                                if (repoOk)
                                    codeGen.Gui(this);

                                //maybe export import
                                if (repoOk)
                                    exportImport.Gui(this);

                                //combined status
                                var status = repoSaver.Changed
                                    ? Consts.Status_Unsaved_repo
                                    : Consts._;

                                status += settingsSaver.Changed
                                    ? Consts.Status_Unsaved_settings
                                    : Consts._;

                                if (!string.IsNullOrEmpty(status))
                                    GUILayout.Label(status, BGStyle.Attention, GUILayout.ExpandWidth(true), GUILayout.Height(19));
                                else
                                    GUILayout.Label(Consts.lbl_DbExplorer, ExplorerLabelStyle(), GUILayout.ExpandWidth(true), GUILayout.Height(19));

                                //Show delta mode in toolbar
                                if (BGDeltaManager.IndicatorOn)
                                    GUILayout.Label(new GUIContent(Consts.Status_DeltaMode, Consts.Tt_Details), BGStyle.DeltaMode, GUILayout.Width(90), GUILayout.Height(19));

                                if (repoOk)
                                {
                                    //save button
                                    if (BGEditorUtility.Button(Consts.btn_SaveAll_lbl, 60))
                                    {
                                        saveSettings();
                                        saveRepo();
                                    }
                                }

                                //save settings button
                                if (repoOk && BGEditorUtility.Button(Consts.btn_SaveSettings_lbl, 94))
                                    saveSettings();

                                if (repoOk && BGEditorUtility.Button(Consts.btn_SaveRepo_lbl, 76))
                                    saveRepo();

                                //show info message about delta
                                if (repoOk)
                                    notifyAboutDeltaMode();

                            }
                            );

                        //errors
                        BGValidation.ShowTabsErrors(tabbedView);

                        BGPluginsManager.DecorateTabView(tabbedView);

                        //Tabs
                        BGEditorUtility.Horizontal(() =>
                            {
                                tabbedView.Toolbar();
                            }
                            );


                        //Views
                        //pick a view
                        if (!ShowLoadErrors() || tabbedView.SelectedTab == tabbedView.Count - 1)
                            tabbedView.View();

                    });

            }
            catch (ExitGUIException)
            {
                Repaint();
                throw;
            }

            //draw the overlay ? 
            overlay.ShowSaveLoadState();

            //continue repainting so the hint will keep blinking
            if (!repoOk && EditorApplication.isPlaying)
                Repaint();
        }

        /// <summary>
        /// Shows the loading overlay, then runs the actual reload through a delayed call so the
        /// overlay can be drawn first; any error from it is passed to Exit with its message.
        /// </summary>
        public void Reload()
        {
            //reset hot control and show loading label
            overlay.State = BGWindowOverlay.WindowState.Loading;

            //to give time to repaint
            BGEditorUtility.InvokeDelayed(2, reload, (exception, message) => BGEditorUtility.Exit(message));

            // Clears mouse and keyboard focus so no control keeps editing values that the reload
            // replaces.
            GUIUtility.hotControl = 0;
            GUIUtility.keyboardControl = 0;

            //repaint the hot control thingie
            GUIUtility.ExitGUI();
        }

        /// <summary>
        /// Builds a numbered list of active warnings (fallback repo file, live update loading,
        /// wrong enum values). For example, a fallback repo plus two enum warnings gives items 1, 2
        /// and 3. The button appears only when there is at least one item, shows the list as its
        /// tooltip and opens it in a popup.
        /// </summary>
        private void notifyAboutDeltaMode()
        {
            var text = Consts._;
            var lineNum = 0;

            if (BansheeGz.BGDatabase.BGRepo.IsFallbackRepo)
                text += System.Environment.NewLine + ++lineNum + ": " + Consts.lbl_Fallback_repo_file;

            if (LiveUpdatePluginLoadingInEditor)
                text += System.Environment.NewLine + ++lineNum + ": " + Consts.lbl_LiveUpdate_on;

            if (BansheeGz.BGDatabase.BGUtil.EnumFieldWarnings.Count > 0)
                foreach (var warning in BansheeGz.BGDatabase.BGUtil.EnumFieldWarnings)
                    text += System.Environment.NewLine + "" + ++lineNum + ". " + Consts.lbl_WrongEnum_taken + warning;

            //there are all kind of additional warnings
            if (lineNum > 0)
            {
                if (GUILayout.Button(new GUIContent(Consts.btn_DeltaMode_lbl, text), BGStyle.ButtonError, GUILayout.Width(74), GUILayout.Height(19)))
                {
                    //message box
                    var scrollView = new BGScrollView.DefaultScrollView(() => BGEditorUtility.HelpBox(text, MessageType.Error));
                    BGPopup.Popup("Warning!", 500, 200, popup => scrollView.Gui());
                }
            }
        }

        /// <summary>
        /// Draws the repo load error first, or else the settings load error, and returns true if
        /// either was drawn.
        /// </summary>
        private static bool ShowLoadErrors()
        {
            if (!BansheeGz.BGDatabase.BGRepo.Ok)
            {
                BGEditorUtility.MessageField(Consts._1946618874, BansheeGz.BGDatabase.BGRepo.DefaultRepoErrorOnLoad);
                return true;
            }

            if (!BGSettingsEditor.Ok)
            {
                BGEditorUtility.MessageField(Consts._70029628, BGSettingsEditor.ErrorOnLoad);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Dispose and detach may throw, but the overlay and the shared instance are cleared in any
        /// case.
        /// </summary>
        private void OnDisable()
        {
            try
            {
                tabbedView?.Dispose();
                DetachListeners();
            }
            finally
            {
                overlay = null;
                activeWindow = null;
            }
        }

        /// <summary>
        /// Savers exist only after Init; a window closed before Init ran has nothing to check.
        /// </summary>
        private void OnDestroy()
        {
            if (settingsSaver == null || repoSaver == null) return;

            //maybe check for unsaved repo stuff?
            if ((settingsSaver.Changed && !settingsSaver.Autosave) || (repoSaver.Changed && !repoSaver.Autosave))
                try
                {
                    BGEditorUtility.Confirm(Consts.Msg_Unsaved_changes_do_you_want_to_save, Action);
                }
                catch (ExitGUIException) { }
        }

        /// <summary>
        /// Callback for the unsaved-changes prompt: saves the repo, then the settings.
        /// </summary>
        private void Action()
        {
            //repo
            saveRepo();

            //settings
            saveSettings();
        }

        [MenuItem("Window/BGDatabase")]
        public static void Open()
        {
            Instance.Show();
        }

        /// <summary>
        /// True only if the live update addon is present and set to load on start in the editor.
        /// </summary>
        public bool LiveUpdatePluginLoadingInEditor
        {
            get
            {
                var liveUpdate = BansheeGz.BGDatabase.BGRepo.I.Addons.Get<BansheeGz.BGDatabase.BGAddonLiveUpdate>();
                return liveUpdate != null && liveUpdate.IsLoadingOnStartInEditor;
            }
        }

        /// <summary>
        /// Each flag guards its own subscriptions, so repeated calls do not subscribe the handlers
        /// twice.
        /// </summary>
        private void AttachListeners()
        {
            if (!repoListenersAttached)
            {
                repoListenersAttached = true;

                // Turns the default repo events on before subscribing, so OnAnyChange can fire and
                // trigger repaints.
                BansheeGz.BGDatabase.BGRepo.DefaultEvents.On = true;
                repoSaver.Attach();
                BansheeGz.BGDatabase.BGRepo.DefaultEvents.OnAnyChange += RepoOnAnyChange;
                BansheeGz.BGDatabase.BGRepo.OnLoad += RepoOnLoad;
            }

            if (!settingsListenersAttached)
            {
                settingsListenersAttached = true;
                settingsSaver.Attach();
            }
        }

        /// <summary>
        /// Unsubscribes only when the related data is ok. Otherwise the flag stays true, so callers
        /// that need a fresh attach clear repoListenersAttached themselves.
        /// </summary>
        private void DetachListeners()
        {
            if (BansheeGz.BGDatabase.BGRepo.Ok && repoListenersAttached)
            {
                BansheeGz.BGDatabase.BGRepo.DefaultEvents.OnAnyChange -= RepoOnAnyChange;
                BansheeGz.BGDatabase.BGRepo.OnLoad -= RepoOnLoad;
                repoSaver?.Detach();
                repoListenersAttached = false;
            }

            if (BGSettingsEditor.Ok && settingsListenersAttached)
            {
                settingsSaver?.Detach();
                settingsListenersAttached = false;
            }
        }

        /// <summary>
        /// Ignores failed loads. The delta manager is told about every successful load even without
        /// an open window, but views reset only when one is active.
        /// </summary>
        private void RepoOnLoad(bool loaded)
        {
            if (!loaded) return;

            BGDeltaManager.OnLoad();

            if (!Active) return;

            foreach (var view in tabbedView.Views)
            {
                // Resetting a view can raise ExitGUIException outside a GUI pass, so it is
                // swallowed and the next view still resets.
                try { view.Reset(); } catch (ExitGUIException) { }      //might happen, so we need to swallow               
            }
        }

        private void RepoOnAnyChange(object sender, EventArgs e)
        {
            Repaint();
        }

        /// <summary>
        /// Does the delayed work scheduled by Reload. It clears overlays and focus, loads from a
        /// custom location if one is set, then reloads the repo with the settings loaded before
        /// OnLoad fires.
        /// </summary>
        private void reload()
        {
            try
            {
                overlay.State = BGWindowOverlay.WindowState.None;

                BGSearchAnywhereWindow.Instance?.SetOverlayState(BGWindowOverlay.WindowState.None);

                GUIUtility.keyboardControl = 0;

                BGRepoCustomLocation.LoadDatabaseFromCustomLocation();

                BansheeGz.BGDatabase.BGRepo.Load(new BansheeGz.BGDatabase.BGRepoLoadingContext { OnBeforeFiringOnLoad = BGSettingsEditor.Load });
                // Without a subscription, RepoOnLoad would not be called by the load event, so it
                // is called here; no load error means success.
                if (!repoListenersAttached)
                    RepoOnLoad(BansheeGz.BGDatabase.BGRepo.DefaultRepoErrorOnLoad == null);
                settingsSaver.Reset();
                repoSaver.Reset();
                AttachListeners();
                tabbedView.OnReload();

                BGSearchAnywhereWindow.Instance?.ResetAndRepaint();
            }
            finally
            {
                // The window redraws even when the reload throws.
                Repaint();
            }
        }

        /// <summary>
        /// Exits with an error if the repo is not loaded. In play mode a save is blocked while the
        /// partition addon is enabled or minify build emulation is active, and otherwise needs
        /// confirmation unless runtime warnings are turned off in prefs.
        /// </summary>
        private void saveRepo()
        {
            BGEditorUtility.ExitIf(!BansheeGz.BGDatabase.BGRepo.Ok, Consts.Failed_to_access_repo_Check_code_generation_tab, BansheeGz.BGDatabase.BGRepo.DefaultRepoErrorOnLoad);

            if (EditorApplication.isPlaying)
            {
                //partition exception
                BGEditorUtility.ExitIf(BansheeGz.BGDatabase.BGRepo.I.Addons.Get<BansheeGz.BGDatabase.BGAddonPartition>()?.Enabled ?? false, Consts.Save_is_not_possible_due_to_partition_addon_enabled);

                //minify exception
                var minify = BansheeGz.BGDatabase.BGRepo.I.Addons.Get<BansheeGz.BGDatabase.BGAddonMinify>();
                BGEditorUtility.ExitIf(minify != null && !minify.DisableTemporarily && minify.EmulateBuild, Consts.Save_is_not_possible_due_to_minify_emulation_enabled);

                if (BGEditorPrefs.DisableRuntimeWarningsOnSave ||
                    BGEditorUtility.Confirm(Consts.Notice_You_are_in_play_mode_this_file_will_not_have_runtime_class_modifications_Continue))
                    saveRepoInternal();
            }
            else
                saveRepoInternal();
        }


        /// <summary>
        /// A null default asset id means the repo is not in the default location. The save then
        /// goes to the custom path after confirmation, or fails if there is no path.
        /// </summary>
        private void saveRepoInternal()
        {
            //file in the default location?
            if (BansheeGz.BGDatabase.BGDefaultRepoAssetIdUtil.Id == null)
            {
                var customPath = BGRepoCustomLocation.CustomDatabasePath;
                if (customPath != null)
                {
                    if (BGEditorPrefs.DisableRuntimeWarningsOnSave ||
                        BGEditorUtility.Confirm(Consts.Confirm_part1_Saving_repo_to_custom_file + customPath + Consts.Confirm_saving_repo_part2))
                        repoSaver.Save();
                }
                else
                    BGEditorUtility.Exit(Consts.Failed_to_save_repo_no_saving_path_found_at_this_moment);
            }
            else
                repoSaver.Save();
        }

        /// <summary>
        /// Settings cannot be saved when they failed to load. In play mode the same confirmation
        /// rule as for the repo applies.
        /// </summary>
        private void saveSettings()
        {
            //sanity check
            if (!BGSettingsEditor.Ok)
                throw new BansheeGz.BGDatabase.BGException(Consts.Failed_to_access_settings, BGSettingsEditor.ErrorOnLoad);

            if (EditorApplication.isPlaying)
            {
                if (BGEditorPrefs.DisableRuntimeWarningsOnSave ||
                    BGEditorUtility.Confirm(Consts.Notice_You_are_in_play_mode_this_file_will_not_have_runtime_class_modifications_Continue))
                    saveSettingsInternal();
            }
            else
                saveSettingsInternal();
        }

        private void saveSettingsInternal()
        {
            try
            {
                settingsSaver.Save();
            }
            catch (Exception e)
            {
                // ExitGUIException must pass through to end the GUI pass; other errors are logged
                // and shown through Exit.
                if (e is ExitGUIException) throw;
                Debug.LogError(e);
                BGEditorUtility.Exit(e.Message);
            }
        }

        /// <summary>
        /// Clears the overlay, reloads only if the repo failed to load during the switch, then
        /// tells the search window and new-field manager.
        /// </summary>
        public static void EnteredEditMode()
        {
            if (Active)
            {
                var instance = Instance;
                instance.overlay.State = BGWindowOverlay.WindowState.None;
                if (!BansheeGz.BGDatabase.BGRepo.Ok)
                    instance.reload();
                instance.Repaint();
            }

            BGSearchAnywhereWindow.Instance?.SetOverlayState(BGWindowOverlay.WindowState.None);

            BGNewFieldManager.EnteredEditMode();
        }

        public static void EnteredPlayMode()
        {
            if (Active)
            {
                var instance = Instance;
                instance.overlay.State = BGWindowOverlay.WindowState.None;
                instance.Repaint();
            }

            BGSearchAnywhereWindow.Instance?.SetOverlayState(BGWindowOverlay.WindowState.None);

            BGNewFieldManager.EnteredPlayMode();
        }

        /// <summary>
        /// Called while entering play mode: the overlay shows the transition, any save in progress
        /// is finished and the savers are reset.
        /// </summary>
        public static void ExitingEditMode()
        {
            //Clean up and wait
            if (Active)
            {
                var instance = Instance;
                instance.overlay.State = BGWindowOverlay.WindowState.EnteringPlayMode;
                if (instance.repoSaver.SaveInProgress) BGRepoSaver.SaveRepo(null);
                if (instance.settingsSaver.SaveInProgress) instance.settingsSaver.Save();
                instance.settingsSaver.Reset();
                instance.repoSaver.Reset();

                instance.DetachListeners();
                // DetachListeners keeps the flag when the repo is not ok, so it is cleared here to
                // force a fresh subscription in AttachListeners.
                instance.repoListenersAttached = false;
                instance.AttachListeners();
            }

            BGSearchAnywhereWindow.Instance?.SetOverlayState(BGWindowOverlay.WindowState.EnteringPlayMode);
            BGSearchAnywhereWindow.Instance?.Reset();

            BGNewFieldManager.ExitingEditMode();
        }

        /// <summary>
        /// Detaches and clears the flag but does not reattach; MainGui reattaches once the repo is
        /// ok again in edit mode.
        /// </summary>
        public static void ExitingPlayMode()
        {
            if (Active)
            {
                var instance = Instance;
                instance.DetachListeners();
                instance.repoListenersAttached = false;
                instance.settingsSaver.Reset();
                instance.repoSaver.Reset();
                instance.overlay.State = BGWindowOverlay.WindowState.EnteringEditMode;
            }

            BGSearchAnywhereWindow.Instance?.Reset();
            BGSearchAnywhereWindow.Instance?.SetOverlayState(BGWindowOverlay.WindowState.EnteringEditMode);

            BGNewFieldManager.ExitingPlayMode();

            //reset bundle loading state just in case
            BGAssetBundlesUtil.BundlesLoaded = false;
        }

        static BGRepoWindow()
        {
            try
            {
                menuItemTypes = BansheeGz.BGDatabase.BGUtil.GetAllImplementations(typeof(BGMenuItemRepo));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Called from Init, and callable again after the pref changes, because OnGUI only reads
        /// the cached field.
        /// </summary>
        internal void ReadRepaintSetting()
        {
            repaintInPlayMode = BGEditorPrefs.RepaintWindowInPlayMode;
        }

        /// <summary>
        /// Clears the repo saver's changed flag without saving, then repaints so the unsaved notice
        /// goes away.
        /// </summary>
        public void MarkRepoSaved()
        {
            //clean up changed flag	
            repoSaver.MarkSaved();

            Repaint();
        }

        public static void RepaintInstance()
        {
            if (Active)
                Instance.Repaint();
        }

        /// <summary>
        /// Only the selected tab's view is reset; any exception, such as a bad tab index, is
        /// swallowed.
        /// </summary>
        public static void ResetActiveView()
        {
            if (!Active) return;
            var repoTabbedView = Instance.tabbedView;
            try
            {
                repoTabbedView.Views[repoTabbedView.SelectedTab].Reset();
            }
            catch { }
        }

        public static void ResetStyles()
        {
            explorerLabelStyle = null;
        }

        public static void InitStyles()
        {
            BansheeGz.BGDatabase.BGRichText.DefaultColor = BGStyle.GuiSkin == BGGuiSkin.Dark
                ? Consts.Tint_Dark
                : Consts.Tint_Light;
        }

        //position the scrollview so that the row with index is visible (bottom part of table will be drawn with offset)
        public void Offset(BGScrollView scrollView, int index, int offSet = 0)
        {
            var height = position.size.y - 74 - offSet;
            var scrollOffset = (index + 1) * BGEditorUtility.MinRowHeight - height;
            if (scrollOffset > 0)
                scrollView.Position = new Vector2(0, scrollOffset);
            else
                scrollView.Position = new Vector2(0, 0);
        }

        /// <summary>
        /// Write-only; it does nothing until Init has built the tab view.
        /// </summary>
        public bool DoNotSyncActiveTable
        {
            set
            {
                if (tabbedView == null) return;
                tabbedView.DoNotSyncActiveTable = value;
            }
        }

        /// <summary>
        /// Window height minus a fixed 41; a 500-high window gives 459.
        /// </summary>
        public int SplitPaneHeight { get => (int)position.size.y - 41; }
    }
}
