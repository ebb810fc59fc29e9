/*
 * Holds the coloring model in a static field and persists it as JSON in the editor settings
 * folder, in a file named after the repository guid. A non-null model means coloring is enabled.
 * TryToLoad quietly loads an existing file, and Load does the same but throws on any problem.
 * Enable loads or creates the file, while Disable clears the model and deletes the file. A dirty
 * flag tracks edits: MarkDirty sets it, and loading or saving clears it.
 */
using System;
using System.IO;

namespace BansheeGz.BGDatabase.Editor
{
    public static class BGColoringSettings
    {
        private static bool _dirty;


        private static BGColoringModel _model;

        //true if once was enabled
        public static bool Enabled => _model != null;

        public static BGColoringModel Model => _model;


        public static void TryToLoad()
        {
            // Does nothing once a model is in memory, so unsaved edits held there are kept when
            // the window is enabled again.
            if (_model != null) return;
            if (!BGSettingsEditor.Ok) return;

            //get resource name
            var file = FileSettings;
            if (string.IsNullOrEmpty(file)) return;

            //file doesn't exist
            if (!File.Exists(file)) return;

            //load
            FromJson(File.ReadAllText(file));
        }

        //file storage path
        private static string FileSettings
        {
            get
            {
                // Without a repo guid there is no path, and callers treat null as no file.
                // Example: guid abc gives ColoringSettings-abc.json under SettingsFolder.
                var guid = BGSettingsEditor.RepoGuid;
                if (guid == null) return null;
                return Path.Combine(BGSettingsEditor.SettingsFolder,
                    Path.ChangeExtension("ColoringSettings-" + guid, "json"));
            }
        }

        private static string ToJson => UnityEngine.JsonUtility.ToJson(_model);
        

        public static bool Dirty => _dirty;

        //---
        public static void Load()
        {
            if (!BGRepo.Ok) throw new Exception("Something is wrong with repo, can't load settings");

            //get resource name
            var file = FileSettings;
            if (string.IsNullOrEmpty(file)) throw new Exception("Can't get serialization file with settings");

            //file doesn't exist
            if (!File.Exists(file)) throw new Exception("Can not find file: " + Environment.NewLine + file);

            //load
            FromJson(File.ReadAllText(file));
        }

        private static void FromJson(string json)
        {
            _model = UnityEngine.JsonUtility.FromJson<BGColoringModel>(json);
            _dirty = false;
        }


        public static void Enable()
        {
            //get resource name
            var file = FileSettings;
            if (string.IsNullOrEmpty(file)) throw new Exception("Can't get serialization file with settings");

            // An existing file replaces any model in memory. Otherwise the current model, or a new
            // one, is written so the file exists from then on.
            if (File.Exists(file))
            {
                FromJson(File.ReadAllText(file));
            }
            else
            {
                //no model yet
                if (_model==null) _model = new BGColoringModel();

                File.WriteAllText(file, ToJson);
            }

            // Renderers are re-initialized after both enabling and disabling, so lists pick up the
            // change.
            BGMetaListItemRendererLoader.Init();
        }


        public static void Disable()
        {
            _model = null;

            var file = FileSettings;
            if (file != null && File.Exists(file)) File.Delete(file);

            BGMetaListItemRendererLoader.Init();
        }

        public static void MarkDirty()
        {
            _dirty = true;
            
            BGRepoWindow.RepaintInstance();
        }


        public static void Save()
        {
            if (_model == null) throw new Exception("Can't save empty model");
            _dirty = false;

            _model.Trim();
            
            //file
            var file = FileSettings;
            if (string.IsNullOrEmpty(file)) throw new Exception("Can't get serialization file with settings");

            File.WriteAllText(file, ToJson);
        }
    }
}
