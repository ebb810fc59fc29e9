/*
 * Loads, holds and saves the editor settings for the default database repository as JSON, made of
 * a main settings model plus an optional localization settings model. Load first looks for a
 * settings text asset beside the repo asset. Failing that, it reads an external file in the user's
 * documents folder named after the repo GUID. If that file is missing, it tries a stored
 * preference path or a file in the Assets folder, and copies any content found there into the
 * external file. Models, ErrorOnLoad, Path, DefaultPathIsUsed and Changed are static state shared
 * by every member. ErrorOnLoad starts non-null, so the first access through Model, OkWithLoad or
 * Get triggers Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary> Editor Settings </summary>
    public static class BGSettingsEditor
    {
        /// <summary>
        /// Assigned to ErrorOnLoad when no load has succeeded yet; a non-null ErrorOnLoad makes
        /// Model, OkWithLoad and Get retry Load.
        /// </summary>
        public const string NotLoaded = "Editor settings not loaded";
        /// <summary>
        /// Assigned when the repository is not ready, and used as the prefix of the message when a
        /// predefined settings path does not exist.
        /// </summary>
        public const string NotFound = "Editor settings file not found";

        /// <summary> Load error</summary>
        public static string ErrorOnLoad = NotLoaded;
        
        /// <summary>
        /// Main settings; created on demand as a default instance when loading left it null.
        /// </summary>
        private static BGSettingsEditorModel model;
        /// <summary>
        /// A single slot for the non-main settings type, filled either by loading or by the first
        /// Get call for that type.
        /// </summary>
        private static BGEditorSettingsI localizationModel;
        public static event Action OnChange;

        /// <summary> Fire setting changed event (mark them as changed) </summary>
        public static void FireChange()
        {
            // Changed stays true until Save clears it.
            Changed = true;
            OnChange?.Invoke();
        }

        public static BGSettingsEditorModel Model
        {
            get
            {
                // A failed load is retried on each access; even if it fails again, a default model
                // is created and returned, so callers never get null.
                if (ErrorOnLoad != null) Load();

                if (model != null) return model;

                model = new BGSettingsEditorModel();
                return model;
            }
        }
        
        /// <summary>
        /// Reports the last load result without attempting a load.
        /// </summary>
        public static bool Ok => ErrorOnLoad == null;

        public static bool OkWithLoad
        {
            get
            {
                if (ErrorOnLoad != null) Load();
                return ErrorOnLoad == null;
            }
        }

        /// <summary>
        /// Resolved once when the class initializes; it stays null when that class is not available
        /// in the project.
        /// </summary>
        private static readonly Type LocalizationKlass = BGUtil.GetType(BGLocalizationEditorUglyHacks.SettingsModelClass);
        public static T Get<T>() where T : class, BGEditorSettingsI
        {
            // For any T other than the main model, the shared localization slot is used; if it
            // already holds a different type, the `as T` cast returns null.
            if (ErrorOnLoad != null) Load();

            var klass = typeof(T);
            if (klass == typeof(BGSettingsEditorModel))
            {
                if (model == null) model = new BGSettingsEditorModel();
                return model as T;
            }

            if (localizationModel == null) localizationModel = BGUtil.Create<T>(klass, true);
            return localizationModel as T;
        }

        /// <summary>
        /// Resolves to Documents/BansheeGZ/BGDBE under the current user's profile.
        /// </summary>
        public static string SettingsFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "BansheeGZ/BGDBE");
        
        private static string GetSettingsFileName()
        {
            var repoGuid = RepoGuid;
            // For a repo GUID g, the file name is "repo" + g + ".txt"; when no GUID is found the
            // result is null.
            return repoGuid == null ? null : System.IO.Path.ChangeExtension("repo" + repoGuid, "txt");
        }
        
        public static string RepoGuid
        {
            get
            {
                // Prefers the asset path stored by BGDefaultRepoAssetIdUtil and falls back to the
                // path of BGRepo.DefaultRepoAssetId; empty results become null.
                var repoAssetPath = BGDefaultRepoAssetIdUtil.GetAssetPath();
                if (String.IsNullOrEmpty(repoAssetPath))
                    repoAssetPath = AssetDatabase.GUIDToAssetPath(BGRepo.DefaultRepoAssetId);

                if (String.IsNullOrEmpty(repoAssetPath)) return null;

                var repoGuidVar = AssetDatabase.AssetPathToGUID(repoAssetPath);

                return string.IsNullOrEmpty(repoGuidVar) ? null : repoGuidVar;
            }
        }

        private static string GetSettingsFilePath()
        {
            return System.IO.Path.Combine(SettingsFolder, GetSettingsFileName());
        }

        /// <summary> Settings file absolute path (if found) </summary>
        public static string Path { get; private set; }
        public static string RelativePath { get; private set; }

        /// <summary> True if default settings file is used </summary>
        public static bool DefaultPathIsUsed { get; private set; }

        /// <summary> True if any settings state was changed (is cleared on save) </summary>
        public static bool Changed { get; set; }

        /// <summary> Load settings </summary>
        public static void Load()
        {
            // Without a loaded repository there is no GUID or asset to locate settings by, so the
            // models are left untouched.
            if (!BGRepo.Ok)
            {
                ErrorOnLoad = NotFound;
                return;
            }

            //default path, null for a while
            RelativePath = null;

            // Becomes true only when content comes from the fallback lookup, so that it gets
            // copied into the external file afterwards.
            string settingsContent;
            //real value will be okay, if settings file is not found, this will allow us to initialize settings file
            bool saveContent = false;

            //default path settings file
            var settingsFileAsset = GetSettingsTextFileAsset();
            // A settings asset beside the repo takes priority; DefaultPathIsUsed makes Save
            // reimport it into the AssetDatabase.
            if (settingsFileAsset != null)
            {
                settingsContent = settingsFileAsset.text;
                Path = BGEditorUtility.GetAbsolutePath(AssetDatabase.GetAssetPath(settingsFileAsset));
                DefaultPathIsUsed = true;
            }
            //external settings file
            else
            {
                var settingsFile = GetSettingsFilePath();
                if (File.Exists(settingsFile))
                {
                    settingsContent = File.ReadAllText(settingsFile);
                }
                else
                {
                    // Cleared first so that any error set inside _.Load can be detected
                    // afterwards.
                    ErrorOnLoad = null;
                    settingsContent = _.Load(out var settingsPath);

                    if (settingsContent == null || ErrorOnLoad != null)
                    {
                        // CreateFile writes an empty external file and calls Load again, which now
                        // finds that file; this call then continues with empty content, giving
                        // default models.
                        CreateFile();
                        settingsContent = string.Empty;
                        ErrorOnLoad = null;
                    }
                    else
                    {
                        // The fallback content is parsed below and then written to the external
                        // path by Save.
                        saveContent = true;
                    }
                }

                // In this branch Path always points to the external file, even when the content
                // was read from elsewhere.
                Path = settingsFile;
                DefaultPathIsUsed = false;
            }

            // Parsing runs before the coloring settings load and before any save, because Save
            // serializes the freshly parsed models.
            Load(settingsContent);
            //needed to enable/disable menu items for highlight
            BGColoringSettings.TryToLoad();

            //in case if we load external settings file - save it for a future/demand  
            if (saveContent) Save();
        }

        //class is used to serialize Hashtable with json util - doesn't work properly with Hashtable, but works with class
        [Serializable]
        public class BGHashtableString2String : BGHashtableForSerialization<string, string>
        {
        }

        /// <summary>
        /// The asset path is the repo asset path without its extension, plus
        /// BGDefaultSettings.SettingsPostfix, with the extension then set to
        /// EditorConstants.SettingsExtension.
        /// </summary>
        private static TextAsset GetSettingsTextFileAsset()
        {
            if (BGDefaultRepoAssetIdUtil.Id == null) return null;
            var path = BGDefaultRepoAssetIdUtil.GetAssetPath();
            if (string.IsNullOrEmpty(path)) return null;
            path = System.IO.Path.ChangeExtension(path, null) + BGDefaultSettings.SettingsPostfix;
            path = System.IO.Path.ChangeExtension(path, EditorConstants.SettingsExtension);
            return AssetDatabase.LoadAssetAtPath<TextAsset>(path);
        }

        /// <summary>
        /// Returns null when the class is missing or its constructor throws.
        /// </summary>
        private static BGEditorSettingsI CreateLocalizationSettings()
        {
            try
            {
                return LocalizationKlass == null ? null : (BGEditorSettingsI) Activator.CreateInstance(LocalizationKlass);
            }
            catch
            {
                //do nothing
            }

            return null;
        }

        /// <summary>
        /// Fallback lookup used when the external per-repo file does not exist yet.
        /// </summary>
        private static class _
        {
            private static string GetRepoGuidValue()
            {
                var repoAssetPath = BGDefaultRepoAssetIdUtil.GetAssetPath();
                if (string.IsNullOrEmpty(repoAssetPath)) return null;
                var repoGuidVar = AssetDatabase.AssetPathToGUID(repoAssetPath);
                // The preference key is the repo GUID prefixed with "#_#", so each repository
                // keeps its own cached path.
                return string.IsNullOrEmpty(repoGuidVar) ? null : "#_#" + repoGuidVar;
            }

            private static string GetPref()
            {
                var key = GetRepoGuidValue();
                return string.IsNullOrEmpty(key) ? null : BGEditorPrefs.GetString(key);
            }
            
            /// <summary>
            /// Lookup order: the per-repo preference, then BGEditorPrefs.SettingsFile, then a
            /// default file in the Assets folder.
            /// </summary>
            public static string Load(out string settingPath)
            {
                //1st try to earlier, cached file
                settingPath = GetPref();
                
                //if earlier value is not cached, try default paths (in assets folder etc)
                if (string.IsNullOrEmpty(settingPath))
                {
                    //when we call this method last time - there was no customized file found, let's try again
                    settingPath = BGEditorPrefs.SettingsFile;

                    //file not found - try to create one
                    if (string.IsNullOrEmpty(settingPath))
                    {
                        // The default name is the repo asset's file name plus the settings postfix
                        // and extension, placed directly under Application.dataPath.
                        var settingsFile = System.IO.Path.GetFileNameWithoutExtension(BGRepo.DefaultRepoAssetPath) + BGDefaultSettings.SettingsPostfix;
                        settingPath = System.IO.Path.ChangeExtension(System.IO.Path.Combine(Application.dataPath, settingsFile), EditorConstants.SettingsExtension);
                        if (!File.Exists(settingPath))
                        {
                            // An empty file is created and imported so that later loads find it;
                            // empty content yields default models.
                            File.WriteAllText(settingPath, string.Empty);
                            AssetDatabase.ImportAsset(System.IO.Path.Combine(EditorConstants.AssetsFolder, System.IO.Path.ChangeExtension(settingsFile, EditorConstants.SettingsExtension)));
                        }
                    }
                    //manually specified value 
                    else if (!System.IO.Path.IsPathRooted(settingPath))
                    {
                        // A relative path is resolved against the directory holding the repo
                        // asset, and the original relative form is kept in RelativePath.
                        BGSettingsEditor.RelativePath = settingPath;
                        //if relative path is speciefied, it shold be relative to the repo file
                        if (BGDefaultRepoAssetIdUtil.Id == null)
                        {
                            // With no repo asset id there is no folder to resolve against, so
                            // loading reports NotLoaded.
                            BGSettingsEditor.ErrorOnLoad = NotLoaded;
                            return null;
                        }

                        var repoAssetPath = BGEditorUtility.GetAbsolutePath(BGDefaultRepoAssetIdUtil.GetAssetPath());
                        settingPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(repoAssetPath), settingPath));
                    }
                }

                // Every resolved path, cached or computed, must exist; otherwise the error names
                // the path and null is returned.
                if (!File.Exists(settingPath))
                {
                    BGSettingsEditor.ErrorOnLoad = BGUtil.Format(BGSettingsEditor.NotFound + ", predefined: {0}", settingPath);
                    return null;
                }

                return File.ReadAllText(settingPath);
            }
        }

        /// <summary> Load utility </summary>
        public static void Load(string settingsContent)
        {
            // Loads into the static models that Model, Get and SettingsContent use.
            Load(settingsContent, ref model, ref localizationModel);
        }

        //loads settings models from string
        public static void Load(string settingsContent, ref BGSettingsEditorModel mainSettingsModel, ref BGEditorSettingsI localizationSettingsModel)
        {
            try
            {
                // Empty content is a valid state and produces fresh default models.
                if (string.IsNullOrEmpty(settingsContent))
                {
                    mainSettingsModel = new BGSettingsEditorModel();
                    localizationSettingsModel = CreateLocalizationSettings();
                    ErrorOnLoad = null;
                    return;
                }

                // The dictionary format is recognized when BGLocalization.Name appears within the
                // first 16 characters; content of 16 characters or fewer always takes the older
                // branch.
                if (settingsContent.Length > 16 && settingsContent.Substring(0, 16).IndexOf(BGLocalization.Name, StringComparison.Ordinal) != -1)
                {
                    var modelString2String = (Dictionary<string, string>) JsonUtility.FromJson<BGHashtableString2String>(settingsContent) ?? new BGHashtableString2String();

                    // Cleared first, so a model missing from the dictionary stays null; the Model
                    // getter then recreates a default main model.
                    mainSettingsModel = null;
                    localizationSettingsModel = null;

                    foreach (var pair in modelString2String)
                    {
                        // Each key is a class name, and its value is the JSON of an instance of
                        // that class.
                        var type = BGUtil.GetType(pair.Key);
                        if (type == null)
                        {
                            Debug.Log(BGUtil.Format("Class '{0}' is not loaded, localization features are limited", pair.Key));
                            continue;
                        }

                        var settings = JsonUtility.FromJson(pair.Value, type) as BGEditorSettingsI;
                        // Every entry that is not the main model lands in the single localization
                        // slot, so with several such entries the last one wins.
                        if (type == typeof(BGSettingsEditorModel)) mainSettingsModel = settings as BGSettingsEditorModel;
                        else localizationSettingsModel = settings;
                    }
                }
                //obsolete format - used before 5.0, do not perform checks
                else
                {
                    // In the older layout the whole text is the main model, and the localization
                    // settings are stored as a nested JSON string inside it.
                    mainSettingsModel = JsonUtility.FromJson<BGSettingsEditorModel>(settingsContent);
                    try
                    {
                        if (LocalizationKlass != null)
                        {
                            //try to load localization settings value - is okay if fails
                            localizationSettingsModel = !string.IsNullOrEmpty(mainSettingsModel.LocalizationSettings)
                                ? JsonUtility.FromJson(mainSettingsModel.LocalizationSettings, LocalizationKlass) as BGEditorSettingsI
                                : CreateLocalizationSettings();
                        }
                    }
                    catch
                    {
                        //do nothing, if fails, creates new settings file on save
                    }
                }

                ErrorOnLoad = null;
            }
            catch (Exception e)
            {
                // The stored message makes Ok false, so Save refuses to overwrite the file until a
                // later load succeeds.
                Debug.LogException(e);
                ErrorOnLoad = BGUtil.Format("Unable to load settings: {0}", e.Message);
            }
        }

        /// <summary> Settings content casted to string </summary>
        public static string SettingsContent
        {
            get
            {
                // BeforeSave runs only on models that exist; the Model getter on the next line may
                // still load or create the main model.
                model?.BeforeSave();
                localizationModel?.BeforeSave();
                
                return GetContent(Model, localizationModel);
            }
        }

        public static string GetContent(BGSettingsEditorModel mainSettingsModel, BGEditorSettingsI localizationSettingsModel)
        {
            // The localization model is embedded as a compact JSON string, or the NotFound text
            // when absent, giving the single-object layout that the older branch of Load reads.
            mainSettingsModel.LocalizationSettings = localizationSettingsModel != null
                ? JsonUtility.ToJson(localizationSettingsModel, false)
                : NotFound;

            return JsonUtility.ToJson(mainSettingsModel, true);
        }

        /// <summary> Save settings </summary>
        public static void Save()
        {
            // Saving after a failed load would overwrite the file with default values, so it is
            // blocked.
            if (!Ok) throw new BGException("File has to be saved after correct load, try to reload file or fix file problem yourself later. Initial problem: {0}", ErrorOnLoad);

            if (string.IsNullOrEmpty(Path)) throw new BGException("Path is not speciefied");

            var directory = System.IO.Path.GetDirectoryName(Path);
            // Covers the first save into a documents folder that does not exist yet.
            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);

            File.WriteAllText(Path, SettingsContent);

            // Reimporting lets Unity pick up the new text of a settings asset inside the project.
            if (DefaultPathIsUsed)
            {
                var settingsFileAsset = GetSettingsTextFileAsset();
                if (settingsFileAsset != null) AssetDatabase.ImportAsset(AssetDatabase.GetAssetPath(settingsFileAsset));
            }

            Changed = false;
        }

        /// <summary>
        /// The UI helpers run the caller's setter and then, unless disabled, FireChange, which
        /// marks the settings as unsaved and raises OnChange.
        /// </summary>
        public static void TextField(string message, string value, Action<string> action, bool fireSettingChange = true)
        {
            BGEditorUtility.TextField(message, value, v =>
            {
                action(v);
                if (fireSettingChange) FireChange();
            });
        }

        public static void TextField(GUIContent message, string value, Action<string> action, bool fireSettingChange = true)
        {
            BGEditorUtility.TextField(message, value, v =>
            {
                action(v);
                if (fireSettingChange) FireChange();
            });
        }

        public static void BoolField(GUIContent message, bool value, Action<bool> action, bool fireSettingChange = true)
        {
            BGEditorUtility.Toggle(message, value, v =>
            {
                action(v);
                if (fireSettingChange) FireChange();
            });
        }

        //create predefined file if not exists
        public static void CreateFile()
        {
            string parentPath = SettingsFolder;
            if (!Directory.Exists(parentPath))
            {
                Directory.CreateDirectory(parentPath);
            }
            
            // Writes an empty file at the external per-repo path and reloads, so Path and the
            // models reflect that file.
            File.WriteAllText(GetSettingsFilePath(), string.Empty);
            Load();
        }

        public static void EnumPopup<T>(T affix, Action<T> setAffixValue, bool fireSettingChange = true)
            where T : Enum
        {
            // The popup label is fixed; when the selection is unchanged the method returns without
            // calling the setter or raising a change.
            T current = (T) EditorGUILayout.EnumPopup("Matching override mode", affix, BGStyle.Editor_MiniPopup, GUILayout.Width(120));
            if (object.Equals(current, affix)) return;
            setAffixValue(current);

            if (fireSettingChange) FireChange();
        }
    }
}
