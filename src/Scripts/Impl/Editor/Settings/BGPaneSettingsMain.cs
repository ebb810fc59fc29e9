/*
 * Draws the main settings pane of the database editor: version and edition rows, load-error
 * messages, a Repo tab that shows where the default repository lives, and a Settings tab that
 * shows the settings file location with save, save-as and load buttons. All drawing goes through a
 * scroll view built in the constructor, and its callback GuiInternal lays out every section on
 * each GUI pass. When the repository and the settings have both loaded but the repository is the
 * fallback one, CreateNewGui offers a location picker. On the button press it writes a new
 * repository file, imports it, writes a matching settings copy, then reloads the repository and
 * creates the settings file. The popup index and the typed folder paths are kept in fields so they
 * last between GUI passes.
 */
using System;
using System.IO;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using UnityEngine.Assertions;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Settings pane, that allows to configure default repo location</summary>
    public class BGPaneSettingsMain : BGSettingsViewA
    {
        /// <summary>Name for Main settings pane</summary>
        public const string PaneMain = "Main";

        /// <summary>Name for repo file name</summary>
        public const string RepoFileName = "bansheegz_database.bytes";

        /// <summary>
        /// Popup labels for the location picker. The chosen index (0, 1 or 2) is the value
        /// CreateNewGui switches on, so reordering this array changes which branch each entry runs.
        /// </summary>
        private static readonly string[] Locations = {BGBinaryResources.FolderAssets, BGBinaryResources.FolderStreamingAssets, BGBinaryResources.FolderCustom};

        /// <summary>
        /// Bold green and bold red label styles, created in Gui and used by Info for the loaded and
        /// not-loaded version text.
        /// </summary>
        private GUIStyle _info;
        private GUIStyle _warning;
        /// <summary>
        /// Folder typed or browsed for popup option 0; the repository file name is appended to it
        /// when the repository is created.
        /// </summary>
        private string _pathCustom;
        /// <summary>
        /// Folder for popup option 2; CheckFolderCustom rejects it if its last segment equals
        /// either FolderAssets or FolderStreamingAssets.
        /// </summary>
        private string _pathSteamingAssets;
        /// <summary>
        /// Absolute path of the repository file being created, set during the create click and read
        /// afterwards by the .location writer closure.
        /// </summary>
        private string _selectedLocation;
        /// <summary>
        /// Popup index kept as a field so the selection carries over from one GUI pass to the next.
        /// </summary>
        private int _selectedLocationOption;
        
        private BGScrollView.DefaultScrollView _scrollView;

        /// <summary>Contructor</summary>
        public BGPaneSettingsMain()
        {
            // The scroll view is given GuiInternal as its content callback, so Gui only has to
            // draw the scroll view.
            _scrollView = new BGScrollView.DefaultScrollView(GuiInternal, false, false);
        }

        /// <summary>Draws pane's GUI</summary>
        public override void Gui()
        {
            // Assign receives each style field by reference together with a factory. Info reads
            // these styles from inside the scroll view, so they are set up before _scrollView.Gui
            // runs.
            BGEditorUtility.Assign(ref _info, () => new GUIStyle(BGStyle.Editor_label) {normal = {textColor = new Color(0,.72f,0)}, fontStyle = FontStyle.Bold});
            BGEditorUtility.Assign(ref _warning, () => new GUIStyle(BGStyle.Editor_label) {normal = {textColor = new Color(.72f, 0, 0)}, fontStyle = FontStyle.Bold});


            _scrollView.Gui();
        }
       

        /// <summary>Ordering number</summary>
        public override int Order => 0;

        /// <summary>Pane name</summary>
        public override string Name => PaneMain.Localize();

        #region internal

        /// <summary>Default GUI</summary>
        private void GuiInternal()
        {
            // Sections are drawn top to bottom in this order: version row, edition row, load-error
            // messages, Repo tab, Settings tab, then the optional create button.
            BGEditorUtility.Horizontal(Info);
            BGEditorUtility.Horizontal(FormatInfo);

            // Each loader reports its own stored error text, so a repository failure and a
            // settings failure can both show at once.
            if (!BGRepo.Ok) BGEditorUtility.MessageField("Problems loading repo".Localize(), BGRepo.DefaultRepoErrorOnLoad);
            if (!BGSettingsEditor.Ok) BGEditorUtility.MessageField("Problems loading settings".Localize(), BGSettingsEditor.ErrorOnLoad);

            TabPanelRepo();
            TabPanelSettings();
            // The button is passed as a function rather than as a result, so CreateNewGui draws it
            // inside its own layout and only when the fallback check passes.
            CreateNewIfFallback(() => BGEditorUtility.Button("Create new".Localize(), 160));

        }

        /// <summary>Shows create repo GUI, if repo and settings are loaded and fallback repo is used</summary>
        private void CreateNewIfFallback(Func<bool> button)
        {
            // Creation is offered only when both loaded; with a load failure the error messages
            // above are shown instead.
            if (!BGRepo.Ok || !BGSettingsEditor.Ok) return;
            if (!BGRepo.IsFallbackRepo) return;
            CreateNewGui(button);
        }

        /// <summary>Tab panel initiation settings panel</summary>
        private void TabPanelSettings()
        {
            BGEditorUtility.TabPanel("Settings".Localize(), () =>
            {
                
                BGEditorUtility.HelpBox("Window that shows up several times a day and allows you to view latest news from BansheeGz Games.".Localize(), MessageType.Info);

                // When settings failed to load, the tab offers only a create button (if the
                // repository is fine) or a message. It then returns before the location field and
                // buttons, which read settings state.
                if (!BGSettingsEditor.Ok)
                {
                    if (BGRepo.Ok) BGEditorUtility.Horizontal(NotificationCreate);
                    else BGEditorUtility.Label("! Need custom data loader creation to store settings !".Localize());

                    return;
                }
                
                using (BGUsingEditor.LabelWidth(200))
                {
                    // Shows the relative path when there is one and the full path otherwise; the
                    // value returned by the text field is discarded, so editing it changes
                    // nothing.
                    EditorGUILayout.TextField("Settings location".Localize(), BGSettingsEditor.RelativePath == null ? BGSettingsEditor.Path : BGSettingsEditor.RelativePath, BGStyle.Editor_textField);
                    // Path is checked for null first so that Contains is never called on null; any
                    // path containing the FolderAssets name gets the warning.
                    if(BGSettingsEditor.Path!= null && BGSettingsEditor.Path.Contains(BGBinaryResources.FolderAssets)) BGEditorUtility.HelpBox("To prevent warnings, keep your settings in resources or via stream assets Loader (in this case move settings outside Assets folder)".Localize(), MessageType.Warning);
                }

                SettingsButtons();
            });

            // The notification link is drawn outside the tab panel, so it shows whether or not
            // settings loaded.
            BGEditorUtility.Horizontal(NotificationLink);
            GUILayout.FlexibleSpace();
        }

        /// <summary>Shows notification icon and the button for settings file creation</summary>
        private static void NotificationCreate()
        {
            // Reserves a square of the minimum row height; the texture is drawn only on repaint
            // events, when the reserved rect is final.
            var rect = GUILayoutUtility.GetRect(BGEditorUtility.MinRowHeight, BGEditorUtility.MinRowHeight, BGEditorUtility.OptionsMinRect);
            if (BGEditorUtility.EventIsRepaint) GUI.DrawTexture(rect, BGBinaryResources.BGUpdateAvailable.Texture);

            BGEditorUtility.Label("You can disable notification or even delete it".Localize(), 200);

            // CreateFile runs wrapped in CatchException instead of being called directly from the
            // GUI pass.
            if (BGEditorUtility.Button("Create".Localize(), 0)) BGEditorUtility.CatchException(BGSettingsEditor.CreateFile, null, null, true);
        }

        /// <summary>Shows the link to the notification site</summary>
        private static void NotificationLink()
        {
            BGEditorUtility.Label("Your notification file will be loaded from: ".Localize());
            // The button result is stored first so the flexible space is still laid out in this
            // pass before the URL is opened.
            var pressed = BGEditorUtility.Button(new GUIContent(BGDsNotificationsAssetPostProcessor.Url, "Click to visit notification site".Localize()), 80);
            GUILayout.FlexibleSpace();

            if (pressed) Application.OpenURL(BGDsNotificationsAssetPostProcessor.Url);
        }

        /// <summary>Tab initiation repo panel</summary>
        private void TabPanelRepo()
        {
            BGEditorUtility.TabPanel("Repo".Localize(), () =>
            {
                BGEditorUtility.HelpBox("Where database repository is going to be located?".Localize(), MessageType.Info);

                if (BGRepo.Ok)
                {
                    var labelRepo = "Database repository location: ".Localize() + (BGRepo.DefaultRepoLoader != null ? BGRepo.DefaultRepoLoader.Name : "undefined".Localize()) + ". Full path".Localize();
                    // Without a stored asset id the text shows "undefined" and GetAssetPath is not
                    // called.
                    var text = BGDefaultRepoAssetIdUtil.Id != null ? BGDefaultRepoAssetIdUtil.GetAssetPath() : "undefined".Localize();
                    // Label width is the measured pixel width of the label text, so the label is
                    // not cut off; for example, a measured 312.6 px becomes 312 after the int
                    // cast.
                    using (BGUsingEditor.LabelWidth((int) BGStyle.Editor_textField.CalcSize(new GUIContent(labelRepo)).x))
                    {
                        EditorGUILayout.TextField(labelRepo, text, BGStyle.Editor_textField);
                    }

                    // Shown in addition to the path, so the user sees which fallback file is in
                    // use.
                    if (BGRepo.IsFallbackRepo) BGEditorUtility.HelpBox("Something went wrong with data source, system is using fallback database repository. To proceed create new database repository. (Your already available settings are applied and ready for not fallback repository)".Localize(), MessageType.Warning);
                }
                else
                {
                    EditorGUILayout.LabelField("Default repository is not loaded".Localize());
                }


            });
            GUILayout.Space(4);
        }



        /// <summary>Shows create repo GUI.</summary>
        public void CreateNewGui(Func<bool> button)
        {
            BGEditorUtility.Vertical(BGStyle.Pane, () =>
                {
                    // Message choice: not loaded gives the "haven't been created" text, loaded and
                    // fallback gives the fallback text, and anything else gives null. Null leads
                    // to the info box and an early return, with no location picker shown.
                    var mess = !BGRepo.Ok ? "Default repository haven't been created".Localize() : BGRepo.IsFallbackRepo ? "This scene is using fallback repository. To proceed with your settings create a new one".Localize() : null;
                    if (mess == null)
                    {
                        BGEditorUtility.HelpBox("You already have a database repository. Do you want to create a new one?".Localize(), MessageType.Info);
                        return;
                    }

                    using (BGUsingEditor.LabelWidth(220))
                    {
                        BGEditorUtility.Vertical(BGStyle.Pane, () =>
                        {
                            // The chosen message is joined to the instruction with ". " into a
                            // single warning box.
                            BGEditorUtility.HelpBox(mess + ". " + "Select the location and create a new database repository".Localize(), MessageType.Warning);

                            //which loader is user going to use
                            _selectedLocationOption = EditorGUILayout.Popup("Plugin's default location".Localize(), _selectedLocationOption, Locations, BGStyle.Editor_MiniPopup);
                            // Index 0 needs a project folder, index 1 needs no input, and index 2
                            // needs a custom folder; any other value throws.
                            switch (_selectedLocationOption)
                            {
                                #region Assets

                                case 0:
                                    //asset => _pathCustom
                                    BGEditorUtility.Horizontal(() =>
                                    {
                                        //folder
                                        _pathCustom = EditorGUILayout.TextField(new GUIContent("Folder path".Localize(), "In your project"), _pathCustom, BGStyle.Editor_textField);
                                        // Browse opens a project folder picker, and the picked
                                        // path is checked before it is stored in _pathCustom.
                                        if (BGEditorUtility.Button("Browse".Localize(), 100)) BGEditorUtility.OpenFolderInProject("Select target database repo folder".Localize(), null, path =>
                                            {
                                                CheckFolderAssets(path);
                                                _pathCustom = path;
                                            });
                                    });
                                    break;

                                #endregion

                                #region SteramingAssets

                                // The streaming assets option has no input; its path comes from
                                // BGLoaderForRepoStreamingAssets.AssetPath when the repository is
                                // created.
                                case 1: break;

                                #endregion

                                #region custom

                                case 2:
                                    //custom => _pathSteamingAssets
                                    BGEditorUtility.Horizontal(() =>
                                    {
                                        // The tooltip asks for a folder inside StreamingAssets,
                                        // while CheckFolderCustom tests only the last folder name
                                        // and whether a repo file already exists.
                                        _pathSteamingAssets = EditorGUILayout.TextField(new GUIContent("Folder path".Localize(), "Needs to be inside of StreamingAssets folder"), _pathSteamingAssets, BGStyle.Editor_textField);
                                        if (BGEditorUtility.Button("Browse".Localize(), 100)) BGEditorUtility.OpenFolderInProject("Select target database repo folder".Localize(), null, path =>
                                            {
                                                CheckFolderCustom(path);
                                                _pathSteamingAssets = path;
                                            });
                                        
                                    });
                                    BGEditorUtility.HelpBox("Do not forget to check that your target platform has access to this path".Localize(), MessageType.Warning);

                                    break;

                                #endregion

                                // Reached only if the popup index is outside 0 to 2.
                                default: throw new BGException("Can't select selectedLocation = " + _selectedLocationOption);
                            }

                            // button() is called on every pass to draw the button; creation runs
                            // only on the pass where it returns true.
                            if (button())
                            {
                                BGEditorUtility.ExitIf(Application.isPlaying, "Can't create repository in play mode".Localize());
                                // The folder checks run again on click because the text fields can
                                // be edited by hand after browsing; option 1 has no user path to
                                // check.
                                switch (_selectedLocationOption)
                                {
                                    case 0:
                                        CheckFolderAssets(_pathCustom);
                                        break;
                                    case 2:
                                        CheckFolderCustom(_pathSteamingAssets);
                                        break;

                                }

                                //find target path
                                _selectedLocation = null;
                                // These hooks are set only for option 2: one writes a marker file
                                // before import, the other loads the database from the custom
                                // location after import.
                                Action doOnImported = null;
                                Action doAfterCreated = null;
                                switch (_selectedLocationOption)
                                {
                                    case 0:
                                        // For example, _pathCustom "A/B" gives
                                        // "A/B/bansheegz_database.bytes", which is then made
                                        // absolute.
                                        var p1 = Path.Combine(_pathCustom, RepoFileName); 
                                        _selectedLocation = BGEditorUtility.GetAbsolutePath(p1);
                                        break;
                                    case 1:
                                        _selectedLocation = BGEditorUtility.GetAbsolutePath(BGLoaderForRepoStreamingAssets.AssetPath);

                                        // The streaming assets folder is created when it is
                                        // missing so that the file write below has a directory.
                                        var folder = Path.GetDirectoryName(_selectedLocation);
                                        if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                                        
                                        break;
                                    
                                    case 2:
                                        var p2 = Path.Combine(_pathSteamingAssets, RepoFileName); 
                                        _selectedLocation = BGEditorUtility.GetAbsolutePath(p2);
                                        // Writes a marker next to the repository, for example
                                        // ".../bansheegz_database.bytes.location", holding two
                                        // lines: "customLocation" and "true".
                                        doOnImported = () => File.WriteAllText(_selectedLocation + ".location", "customLocation" + Environment.NewLine + "true");
                                        doAfterCreated = BGRepoCustomLocation.LoadDatabaseFromCustomLocation;

                                        break;
                                }

                                //create database repo file 
                                File.WriteAllText(_selectedLocation, BGRepoNew.RepoContent);

                                // Order matters: repository file, then marker, then asset import,
                                // then custom-location load, so the marker is on disk before the
                                // asset is imported.
                                if (doOnImported != null) doOnImported();

                                // ImportAsset takes a project-relative path, so the absolute path
                                // is converted back first.
                                var relativePath = BGEditorUtility.GetRelativePath(_selectedLocation);
                                AssetDatabase.ImportAsset(relativePath);

                                if (doAfterCreated != null) doAfterCreated();

                                //create settings file
                                try
                                {
                                    // A copy of the repository content is also written into the
                                    // settings folder, named from PrefRepoId plus the imported
                                    // asset's GUID with BGUtil.Extension set by ChangeExtension.
                                    // Any exception in this step is swallowed so the reload below
                                    // still runs.
                                    if (!Directory.Exists(BGSettingsEditor.SettingsFolder)) Directory.CreateDirectory(BGSettingsEditor.SettingsFolder);
                                    string guid = AssetDatabase.AssetPathToGUID(relativePath);
                                    var path = Path.ChangeExtension(Path.Combine(BGSettingsEditor.SettingsFolder, BGRepo.PrefRepoId + guid), BGUtil.Extension);
                                    File.WriteAllText(path, BGRepoNew.RepoContent);
                                }
                                catch (Exception)
                                {
                                    //we don't care
                                }

                                // The repository is reloaded so it picks up the new file, and only
                                // after that is the settings file created.
                                BGRepo.Load();
                                BGSettingsEditor.CreateFile();
                            }
                        });
                    }
                }

            );
        }

        
        /// <summary>Shows version info</summary>
        private void Info()
        {
            BGEditorUtility.Label("Version: ".Localize());
            // The version number is shown only when both the repository and the settings loaded;
            // otherwise a red "Not loaded" label is shown.
            if (BGRepo.Ok && BGSettingsEditor.Ok)
            {
                GUILayout.Label(BGUtil.Version, _info);
            }
            else
            {
                GUILayout.Label("Not loaded".Localize(), _warning);
            }

            GUILayout.FlexibleSpace();
        }

        /// <summary>Shows edition and binary format version info</summary>
        private void FormatInfo()
        {
            BGEditorUtility.Label("Edition: ".Localize());
            GUILayout.Space(4);
            BGEditorUtility.Label("Lite".Localize());
            GUILayout.Space(4);
            if (BGRepo.Ok && BGSettingsEditor.Ok)
            {
                // The binary format version is read from the loaded repository instance, so it is
                // skipped when loading failed.
                BGEditorUtility.Label("Binary format version: ".Localize() + BGRepo.I.BinaryFormatVersion);
            }

            GUILayout.FlexibleSpace();
        }

        /// <summary>Shows settings file buttons, if repo and settings are loaded</summary>
        private void SettingsButtons()
        {
            // The buttons need both the loaded settings and the repository, so neither failure
            // state shows them.
            if (!BGRepo.Ok || !BGSettingsEditor.Ok) return;
            BGEditorUtility.Horizontal(LocationButtons);
        }

        /// <summary>Shows buttons for settings file save/save as/load</summary>
        private void LocationButtons()
        {
            BGEditorUtility.Label("Repo File: ".Localize(), 80);
            // Save writes a copy with sensitive values blanked, Save as writes the settings text
            // unchanged, and Load replaces the settings after confirmation.
            LocationButton("Save".Localize(), "Save settings without sensitive data source values".Localize(), SaveClick);
            LocationButton("Save as...".Localize(), "Save settings to a file as they are".Localize(), SaveAsClick);
            LocationButton("Load...".Localize(), "Load settings from a file".Localize(), LoadClick);
        }

        /// <summary>Click on [Save] button: saves settings with sensitive data source values replaced</summary>
        private static void SaveClick()
        {
            BGEditorUtility.SaveFile("Save settings".Localize(), null, BGUtil.Extension, BGUtil.Extension, path =>
            {
                // Works on models parsed from the current serialized settings text into local
                // variables, then serializes them back with GetContent.
                var content = BGSettingsEditor.SettingsContent;
                BGSettingsEditorModel model = null;

                BGEditorSettingsI editorModel = null;
                BGSettingsEditor.Load(content, ref model, ref editorModel);
                
                //not DB
                if (model?.DataSourceList != null && model.DataSourceList.Count > 0)
                {
                    // File-based sources lose only their path, Google Sheets sources have every
                    // credential and id field set to the marker, and other data source types are
                    // written as parsed.
                    foreach (var dataSourceModel in model.DataSourceList)
                    {
                        var dataSource = dataSourceModel.DataSource;
                        switch (dataSource)
                        {   
                            case BGDsFileBased fileBased: fileBased.Path = BGDataSource.MarkerDontStoreSensitive; break;
                            case BGDsGoogleSheets googleSheets:
                                googleSheets.AccessToken = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.ApplicationName = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.ClientEmail = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.ClientId = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.ClientSecret = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.PrivateKey = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.RefreshToken = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.SpreadSheetId = BGDataSource.MarkerDontStoreSensitive;
                                googleSheets.APIKey = BGDataSource.MarkerDontStoreSensitive;
                                break;
                        }
                    }
                }
                
                // Serializes the blanked models and writes them to the path chosen in the dialog.
                var serializeObject = BGSettingsEditor.GetContent(model, editorModel);
                File.WriteAllText(path, serializeObject);
            });
        }

        /// <summary>Click on [Save as] button</summary>
        private static void SaveAsClick()
        {
            // Writes the settings text exactly as it is, with sensitive values included.
            BGEditorUtility.SaveFile("Save settings".Localize(), null, BGUtil.Extension, BGUtil.Extension, path => File.WriteAllText(path, BGSettingsEditor.SettingsContent));
        }

        /// <summary>Click on [Load] button</summary>
        private static void LoadClick()
        {
            // Asks for confirmation first, and only then opens the file dialog; the chosen file is
            // read whole and passed to Load before FireChange is called.
            BGEditorUtility.Confirm("Your settings will be replaced with settings from the file, proceed?".Localize(), () =>
                BGEditorUtility.OpenFile("Load settings".Localize(), null, BGUtil.Extension, path =>
                {
                    // A path picked in the dialog may no longer exist, so it is checked before
                    // reading.
                    BGEditorUtility.ExitIf(!File.Exists(path), "Settings file doesn't exist".Localize());

                    var content = File.ReadAllText(path);

                    BGSettingsEditor.Load(content);
                    BGSettingsEditor.FireChange();
                }));
        }




        /// <summary>Button</summary>
        private void LocationButton(string name, string hint, Action action)
        {
            // The hint becomes the button tooltip, and the action runs in the same GUI pass as the
            // click.
            if (GUILayout.Button(new GUIContent(name, hint), BGStyle.Button))
            {
                action();
            }
        }

        #endregion

        #region Checks

        /// <summary>
        /// Check for option 0: the path must be non-empty and its last folder name must equal
        /// FolderAssets under ordinal, case-sensitive Equals.
        /// </summary>
        private static void CheckFolderAssets(string folder)
        {
            BGEditorUtility.ExitIf(string.IsNullOrEmpty(folder), "Not a valid folder name".Localize());
            
            //is resources
            BGEditorUtility.ExitIf(!BGBinaryResources.FolderAssets.Equals(new DirectoryInfo(folder).Name), "Folder must be called: ".Localize() + BGBinaryResources.FolderAssets);
        }

        private static void CheckFolderCustom(string folder)
        {
            // Repeats the play-mode guard here because this check also runs from the Browse
            // callback, not only from the create click.
            BGEditorUtility.ExitIf(Application.isPlaying, "Can't create repository in play mode".Localize());
            BGEditorUtility.ExitIf(string.IsNullOrEmpty(folder), "Not a valid folder name".Localize());
            // Only the last segment is compared; for example, DirectoryInfo.Name of "A/B/C" is
            // "C".
            var name = new DirectoryInfo(folder).Name;

            //is not resources
            BGEditorUtility.ExitIf(BGBinaryResources.FolderAssets.Equals(name), "Non 'Assets/" + BGBinaryResources.FolderAssets + "' folder is expected");
            //is not StreamingAssets
            BGEditorUtility.ExitIf(BGBinaryResources.FolderStreamingAssets.Equals(name), "Non 'Assets/" + BGBinaryResources.FolderStreamingAssets + "' folder is expected");
            //check for existing file
            BGEditorUtility.ExitIf(File.Exists(Path.Combine(folder, RepoFileName)), 
                "There is already an existing repo file in "+ folder +" folder. Create new folder and put new file there.".Localize());

        }

        /// <summary>
        /// Requires a non-empty file path whose parent directory already exists.
        /// </summary>
        private static void CheckFilePath(string file)
        {
            BGEditorUtility.ExitIf(string.IsNullOrEmpty(file), "Not a valid file path".Localize());
            BGEditorUtility.ExitIf(!Directory.Exists(Path.GetDirectoryName(file)), "Target folder doesn't exist".Localize());
        }

        #endregion

    }
}
