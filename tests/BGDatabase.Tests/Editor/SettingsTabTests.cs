/*
 * Drives each view of the editor's Settings tab and checks the database, files and preferences it
 * changes. The views covered are command line scripts, the main settings file, editor preferences,
 * enum type renames, delta mode, search anywhere, code generation, a pinned sync job, data
 * binding, a custom database location and row coloring. Each test opens its view through
 * OpenSettings, and most first build a table with a command line script. Work that the editor
 * delays (saving, reloading) is followed by Frames before files or BGRepo.I are checked. The test
 * types at the end stand in the user's project as a scene component, a ScriptableObject, a code
 * generator and an enum.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using BansheeGz.BGDatabase.Editor;
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    public class SettingsTabTests
    {
        /// <summary>
        /// Uses the same landing page steps as the other test classes, then opens the Settings tab
        /// and the named view in it.
        /// </summary>
        private static EditorSession OpenSettings(string view)
        {
            var session = new EditorSession();
            // the landing page keeps its wizard open from an earlier test
            session.Run("menu Window/BGDatabase");
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            session.Click("Settings");
            session.Click(view);
            return session;
        }

        /// <summary>
        /// Returns the frame index of the control of that kind after skipping skip of them, in
        /// drawing order; it throws if the current frame has fewer.
        /// </summary>
        private static int Nth(string kind, int skip = 0)
        {
            return Imgui.Controls.Where(c => c.Kind == kind).Skip(skip).First().Index;
        }

        /// <summary>the frames that run what the code delays (saving, reloading)</summary>
        private static void Frames(EditorSession session)
        {
            // Two frames are shown; tests call this after Save repo, Reload database and similar
            // clicks, before checking files or the repo.
            session.Run("show");
            session.Run("show");
        }

        [Fact]
        public void CommandLineScriptsChangeTheDatabase()
        {
            var session = OpenSettings("Command line");
            // Blank lines split the script into commands: create Items, alter Items, create Tmp,
            // drop Tmp and export ddl make the 5 counted below. The alter adds price and deletes
            // count, which leaves the fields name, then price.
            session.Run("set " + Nth("TextArea") + " create table Items\nname string\ncount int\n\nalter table Items\nadd price float\ndelete count\n\ncreate table Tmp\n\ndrop table Tmp\n\nexport ddl out.txt");
            var shown = session.Click("Run");
            Assert.Contains("5 command(s) executed", shown);
            var items = BGRepo.I.GetMeta("Items");
            Assert.Equal(new[] { "name", "price" }, Enumerable.Range(0, items.CountFields).Select(i => items.GetField(i).Name).ToArray());
            Assert.Null(BGRepo.I.GetMeta("Tmp"));

            // Options on the add line set field details; here the sprite field gets an asset
            // bundle loader whose bundle name is icons.
            session.Run("set " + Nth("TextArea") + " alter table Items\nadd icon sprite loader=BansheeGz.BGDatabase.BGAssetLoaderAssetBundle assetbundle=icons");
            session.Click("Run");
            Assert.Equal("icons", ((BGAssetLoaderAssetBundle)((BGFieldUnitySprite)items.GetField("icon")).AssetLoader).AssetBundle);

            session.Run("set " + Nth("TextArea") + " alter table Missing\nadd x int");
            shown = session.Click("Run");
            // A failing command reports the missing table and the script line where it failed.
            Assert.Contains("Table Missing is not found, line 1", shown);
        }

        [Fact]
        public void MainSettingsShowDatabaseInfoAndSaveAndLoadTheSettingsFile()
        {
            var session = OpenSettings("Main");
            Assert.True(session.Has("Lite"));
            // The database path sits in the Value of the control labelled with the location text.
            Assert.Equal("Assets/Db/Resources/bansheegz_database.bytes", Imgui.Controls[session.Index("Database repository location: Resources. Full path")].Value);

            var file = Path.Combine(Application.dataPath, "settings.json");
            // PanelAnswer is the path the file panel returns, so Save as... and Load... both use
            // settings.json.
            Windows.PanelAnswer = file;
            session.Click("Save as...");
            // 40 is the pager size as written in the saved settings.
            Assert.Contains("\"EntityPagerSize\": 40", File.ReadAllText(file));

            // The file is edited outside the editor; loading it must move 7 into the live model.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"EntityPagerSize\": 40", "\"EntityPagerSize\": 7"));
            session.Click("Load...");
            Assert.Equal(7, BGSettingsEditor.Model.EntityPagerSize);

            // Save writes to the file last loaded, now holding the loaded value.
            session.Click("Save");
            Assert.Contains("\"EntityPagerSize\": 7", File.ReadAllText(file));
        }
    
        [Fact]
        public void EditorPreferencesChangeWhatTheyNameAndAreKept()
        {
            var session = OpenSettings("Editor");
            session.Click("Dark");
            // Dark sets GuiSkin to 1, and the color labels then name the dark defaults.
            Assert.Equal(1, BGEditorPrefs.GuiSkin);
            Assert.True(session.Has("Current row color, Dark (default)"));

            // These toggles are drawn right after their labels, while Autosave database is clicked
            // by its own label.
            session.Run("click " + (session.Index("Case insensitive names check") + 1));
            Assert.True(BGEditorPrefs.CaseInsensitiveCheck);
            session.Run("click " + (session.Index("Disable copy/paste mode") + 1));
            Assert.True(BGEditorPrefs.DisableCopyPasteMode);
            session.Run("click " + (session.Index("Save popup position") + 1));
            Assert.True(BGEditorPrefs.SavePopupPosition);
            session.Click("Autosave database");
            Assert.True(BGEditorPrefs.RepoAutosave);

            // Switching to Main and back redraws the Editor view from the stored preferences, so
            // the checks read the kept values.
            session.Click("Main");
            session.Click("Editor");
            Assert.Equal("True", Imgui.Controls[session.Index("Case insensitive names check") + 1].Value);
            Assert.Equal("True", Imgui.Controls[session.Index("Autosave database")].Value);

            // preferences live for the editor process: back to the defaults for the tests that follow
            session.Click("Light");
            foreach (var label in new[] { "Case insensitive names check", "Disable copy/paste mode", "Save popup position" }) session.Run("click " + (session.Index(label) + 1));
            session.Click("Autosave database");
            // After the reset clicks, only autosave and the case check are asserted.
            Assert.False(BGEditorPrefs.RepoAutosave || BGEditorPrefs.CaseInsensitiveCheck);
        }
    
        [Fact]
        public void EnumFieldOfRenamedEnumTypeLoadsUnderTheMappedName()
        {
            var session = OpenSettings("Command line");
            session.Run("set " + Nth("TextArea") + " create table Paints\nshade enum enumType=" + typeof(Shade).FullName);
            session.Click("Run");
            session.Click("Save repo");
            Frames(session);
            var file = Path.Combine(Application.dataPath, "Db", "Resources", "bansheegz_database.bytes");
            // "Shade" and "Color" are both five letters, so overwriting the name in place keeps
            // the file length and every other byte as they were.
            var oldName = typeof(Shade).FullName.Replace("Shade", "Color");
            var bytes = File.ReadAllBytes(file);
            // ASCII decoding gives one char per byte, so the char index found is also the byte
            // offset to overwrite.
            var at = Encoding.ASCII.GetString(bytes).IndexOf(typeof(Shade).FullName);
            Encoding.ASCII.GetBytes(oldName).CopyTo(bytes, at);
            File.WriteAllBytes(file, bytes);

            session.Click("Enumerations");
            session.Click("Reload database");
            Frames(session);
            // After the reload the stored type name no longer resolves, so the field has no enum
            // type.
            Assert.Null(((BGFieldEnumI) BGRepo.I.GetMeta("Paints").GetField("shade")).EnumTypeNullable);
            // The control just before the Old type name label is clicked to add a mapping row with
            // two text fields.
            session.Run("click " + (session.Index("Old type name") - 1));
            // The first text field takes the old name as stored in the file, and the second the
            // type it should load as.
            session.Run("set " + Nth("TextField") + " " + oldName);
            session.Run("set " + Nth("TextField", 1) + " " + typeof(Shade).FullName);
            session.Click("Reload database");
            Frames(session);
            // With the mapping in place, reloading resolves the old name to Shade.
            Assert.Equal(typeof(Shade), ((BGFieldEnumI) BGRepo.I.GetMeta("Paints").GetField("shade")).EnumType);
        }

        [Fact]
        public void DeltaModeKeepsRowChangesInTheDeltaFile()
        {
            var session = OpenSettings("Command line");
            session.Run("set " + Nth("TextArea") + " create table Extra\ncount int");
            session.Click("Run");
            session.Click("Delta");
            session.Set("Delta file", "Assets/delta.bytes");
            // The delta file is created and everything saved before Enable, which then reports
            // Enabled in the Status control.
            session.Click("Create file");
            session.Click("Save all");
            Frames(session);
            session.Click("Enable");
            Assert.Equal("Enabled", Imgui.Controls[session.Index("Status")].Value);

            session.Click("Database");
            session.Click("Extra");
            // Clicking ≡ adds a row to Extra, as the count of 1 shows.
            session.Click("≡");
            var extra = BGRepo.I.GetMeta("Extra");
            Assert.Equal(1, extra.CountEntities);
            session.Click("Save repo");
            Frames(session);
            // With delta mode on, the main file keeps Extra without rows, and the delta file holds
            // the change under the table's id.
            Assert.Contains("\"Entities\": []", File.ReadAllText(Path.Combine(Application.dataPath, "Db", "Resources", "bansheegz_database.bytes")));
            Assert.Contains(extra.Id.ToString(), File.ReadAllText(Path.Combine(Application.dataPath, "delta.bytes")));

            session.Click("Settings");
            session.Click("Delta");
            session.Click("Disable");
            // Disabling drops the delta change from the loaded database; enabling applies it again
            // from the file.
            Assert.Equal(0, BGRepo.I.GetMeta("Extra").CountEntities);
            session.Click("Enable");
            Assert.Equal(1, BGRepo.I.GetMeta("Extra").CountEntities);
        }

        [Fact]
        public void SearchAnywhereFindsEditsAndSavesAValue()
        {
            var session = OpenSettings("Command line");
            session.Run("set " + Nth("TextArea") + " create table Extra\ncount int");
            session.Click("Run");
            session.Click("Database");
            session.Click("Extra");
            // Two rows are added; the search below expects them named Extra0 and Extra1.
            session.Click("≡");
            session.Click("≡");
            // The control two after the Validation label opens the search anywhere popup.
            session.Run("click " + (session.Index("Validation") + 2));
            session.Run("show");
            // "tra1" is a substring of Extra1 only, so Extra0 must not be listed.
            session.Set("Search", "tra1");
            session.Click("Search", 1);
            var shown = session.Run("show");
            Assert.Contains("Extra1", shown);
            Assert.DoesNotContain("Extra0", shown);

            session.Click("Edit");
            // The second text field of the edit form takes the new name.
            session.Run("set " + Nth("TextField", 1) + " Found");
            session.Click("Save");
            Frames(session);
            Assert.Equal("Found", BGRepo.I.GetMeta("Extra").GetEntity(1).Name);
            Assert.Contains("Found", File.ReadAllText(Path.Combine(Application.dataPath, "Db", "Resources", "bansheegz_database.bytes")));
            // Edit is clicked again and the popup closed, leaving the window without the form
            // open.
            session.Click("Edit");
            session.Run("close");
        }

        [Fact]
        public void CodeGenButtonRunsTheGeneratorNamedInTheSettings()
        {
            var session = OpenSettings("Command line");
            session.Run("set " + Nth("TextArea") + " create table Hero\n\ncreate table Item");
            session.Click("Run");
            session.Click("Save repo");
            Frames(session);
            // The Code gen button is not drawn until the settings name a generator.
            Assert.False(session.Has("Code gen"));

            session.Click("Main");
            var file = Path.Combine(Application.dataPath, "settings.json");
            Windows.PanelAnswer = file;
            session.Click("Save as...");
            var settings = JsonNode.Parse(File.ReadAllText(file));
            // The settings JSON is edited directly, and GeneratorClass takes the full type name of
            // TableListGenerator.
            settings["CodeGenMonoBehaviorClasses"]["SourceFolder"] = "Assets/Generated";
            settings["CodeGenMonoBehaviorClasses"]["GeneratorClass"] = typeof(TableListGenerator).FullName;
            File.WriteAllText(file, settings.ToJsonString());
            session.Click("Load...");
            // Save settings keeps the loaded values; the frames let the delayed save run.
            session.Click("Save settings");
            Frames(session);

            session.Click("Code gen");
            // The generator writes one table name per line in repo order, Hero then Item.
            Assert.Equal("Hero\nItem\n", File.ReadAllText(Path.Combine(Application.dataPath, "Generated", "Tables.txt")));
        }

        [Fact]
        public void PinnedSyncJobAnswersThatItIsNotInLite()
        {
            var session = OpenSettings("Main");
            var file = Path.Combine(Application.dataPath, "settings.json");
            Windows.PanelAnswer = file;
            session.Click("Save as...");
            var settings = JsonNode.Parse(File.ReadAllText(file));
            var id = BGId.NewId.ToString();
            // One remote sync job, pinned by its id, makes the pinned sync buttons appear in Main.
            settings["SyncList"] = new JsonArray(new JsonObject { ["SyncId"] = id, ["JobType"] = "Remote", ["SyncName"] = "Pinned" });
            settings["PinnedSync"] = id;
            File.WriteAllText(file, settings.ToJsonString());
            session.Click("Load...");

            foreach (var button in new[] { "Edit", "Export", "Import" })
            {
                // Each click throws; Record.Exception catches it so all three buttons get checked,
                // and the message is read from Imgui.Error.
                Record.Exception(() => session.Click(button));
                Assert.Equal("This feature is not available in the Lite version", Imgui.Error?.Message);
            }
        }

        [Fact]
        public void DataBindingBindsTheSceneObjectsToTheirRows()
        {
            var session = OpenSettings("Command line");
            session.Run("set " + Nth("TextArea") + " create table Hero\nlevel int");
            session.Click("Run");
            session.Click("Database");
            session.Click("Hero");
            session.Click("≡");
            session.Run("set " + Nth("IntField") + " 7");
            // Inspecting and closing BGDataBinderDatabaseGo and HeroView leaves one of each in the
            // scene; Single below fails on any other count.
            session.Run("inspect BGDataBinderDatabaseGo");
            session.Run("close");
            session.Run("inspect HeroView");
            session.Run("close");
            var view = Object.FindObjectsOfType<HeroView>().Single();
            // The view names its row by the string form of the row's BGId.
            view.bgId = BGRepo.I.GetMeta("Hero").GetEntity(0).Id.ToString();

            session.Click("Settings");
            session.Click("Data binding");
            var binder = session.Index("BGDataBinderDatabaseGo");
            // The first Bind control after the binder's label is clicked, not a Bind drawn before
            // it.
            session.Run("click " + Imgui.Controls.First(c => c.Index > binder && c.Label == "Bind").Index);
            Assert.Equal(7, view.level);
            // Both objects are destroyed so that later tests find neither in the scene.
            Object.DestroyImmediate(view.gameObject);
            Object.DestroyImmediate(Object.FindObjectsOfType<BGDataBinderDatabaseGo>().Single().gameObject);
        }

        [Fact]
        public void DataBindingInjectsTheDatabaseIntoScriptableObjects()
        {
            var session = OpenSettings("Command line");
            session.Run("set " + Nth("TextArea") + " create table Hero\nlevel int");
            session.Click("Run");
            session.Click("Database");
            session.Click("Hero");
            session.Click("≡");
            session.Run("set " + Nth("IntField") + " 7");
            var stats = ScriptableObject.CreateInstance<HeroStats>();
            stats.bgId = BGRepo.I.GetMeta("Hero").GetEntity(0).Id.ToString();
            // The asset is written into the project so the inject pass can reach it, and the check
            // reloads it from the same path.
            UnityEditor.AssetDatabase.CreateAsset(stats, "Assets/HeroStats.asset");

            session.Click("Settings");
            session.Click("Data binding");
            session.Click("ScriptableObject injection");
            session.Click("Inject");
            Assert.Equal(7, UnityEditor.AssetDatabase.LoadAssetAtPath<HeroStats>("Assets/HeroStats.asset").level);
        }

        [Fact]
        public void CustomLocationDatabaseIsLoadedAndSavedThere()
        {
            var session = new EditorSession();
            var folder = Path.Combine(Application.dataPath, "MyDb");
            // the database file BGRepoCustomLocation names by its GUID, kept in its .meta as Unity keeps it
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "bansheegz_database.bytes.meta"), "fileFormatVersion: 2\nguid: 1c2141ca15ee5465ab41fd842ef2ae0e\n");
            try
            {
                session.Run("menu Window/BGDatabase");
                // Create project is clicked only when the landing page shows it.
                if (session.Has("Create project")) session.Click("Create project");
                session.Set("Plugin's default location", "2");
                session.Set("Folder path", "Assets/MyDb");
                session.Click("Import example");
                // After the import, the default loader is the custom location one.
                Assert.Equal("Custom location", BGRepo.DefaultRepoLoader.Name);

                session.Click("Settings");
                session.Click("Main");
                Assert.Equal("Assets/MyDb/bansheegz_database.bytes", Imgui.Controls[session.Index("Database repository location: Custom location. Full path")].Value);
                session.Click("Command line");
                session.Run("set " + Nth("TextArea") + " create table Custom");
                session.Click("Run");
                session.Click("Save repo");
                Frames(session);
                Assert.Contains("Custom", File.ReadAllText(Path.Combine(folder, "bansheegz_database.bytes")));
                // The reload must read from the custom folder and keep the custom loader.
                session.Click("Reload");
                Frames(session);
                Assert.NotNull(BGRepo.I.GetMeta("Custom"));
                Assert.Equal("Custom location", BGRepo.DefaultRepoLoader.Name);

                // without the file the landing page comes back: its location back to Resources for the tests that follow
                Directory.Delete(folder, true);
                session.Click("Reload");
                Frames(session);
                session.Set("Plugin's default location", "0");
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
                // The custom location is cleared even when the test failed, so later tests load
                // from Resources.
                BGRepoCustomLocation.ClearDatabaseFromCustomLocation();
            }
        }

        [Fact]
        public void ColoringRulesAreSavedAndTheRowsTableDrawsWithThem()
        {
            var session = OpenSettings("Command line");
            session.Run("set " + Nth("TextArea") + " create table Extra\ncount int");
            session.Click("Run");
            session.Click("Editor");
            // the coloring file lives outside the project: an earlier run may have left coloring on
            if (!BGColoringSettings.Enabled) session.Run("click " + (session.Index("Row coloring") + 1));
            session.Click("Coloring");
            session.Run("show");
            session.Click("Extra");
            // The first enum popup sets the rule for the table; after the count field is chosen,
            // the same popup sets that field's rule.
            session.Run("set " + Nth("EnumPopup") + " SolidColor");
            session.Click("Field");
            session.Click("Field int : count");
            session.Run("set " + Nth("EnumPopup") + " SolidColor");
            session.Click("Save");
            // Rules are saved per database, and the file name carries the repo GUID.
            var saved = File.ReadAllText(Path.Combine(BGSettingsEditor.SettingsFolder, "ColoringSettings-" + BGSettingsEditor.RepoGuid + ".json"));
            var extra = BGRepo.I.GetMeta("Extra");
            Assert.Contains("{\"MetaId\":\"" + extra.Id + "\",\"Mode\":1", saved);
            Assert.Contains(extra.GetField("count").Id.ToString(), saved);
            session.Run("close");

            session.Click("Database");
            session.Click("Extra");
            session.Click("≡");
            var shown = session.Run("show");
            // The drawn rows show the cell together with a colored background texture from the
            // saved rules.
            Assert.Contains("IntField = 0", shown);
            Assert.Contains("Texture = RGBA(1.000, 0.000, 0.000, 0.200)", shown);

            session.Click("Settings");
            session.Click("Editor");
            // Clicking the toggle again leaves coloring off, since the setting is kept outside the
            // project between runs.
            session.Run("click " + (session.Index("Row coloring") + 1));
            Assert.False(BGColoringSettings.Enabled);
        }
    }

    /// <summary>a component of the user's scene that holds a row id</summary>
    public class HeroView : MonoBehaviour
    {
        /// <summary>
        /// Holds the string form of a row's BGId.
        /// </summary>
        public string bgId;
        /// <summary>
        /// Filled from the Hero row's level field when binding runs.
        /// </summary>
        public int level;
    }

    /// <summary>a ScriptableObject asset of the user's project that holds a row id</summary>
    public class HeroStats : ScriptableObject
    {
        /// <summary>
        /// Holds the string form of a row's BGId.
        /// </summary>
        public string bgId;
        /// <summary>
        /// Filled from the Hero row's level field by the inject pass.
        /// </summary>
        public int level;
    }

    /// <summary>a user's generator: lists the tables in a file of the folder its settings name</summary>
    public class TableListGenerator : BGCodeGeneratorI
    {
        public string Name => "Table list";

        public void Generate(BGCodeGeneratorIContext context)
        {
            // The folder is taken from the settings as is, here Assets/Generated, relative to the
            // current folder.
            var folder = BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.SourceFolder;
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "Tables.txt");
            var text = "";
            // ForEachMeta visits the tables in repo order, each adding its name and a newline;
            // with no tables the file is empty.
            BGRepo.I.ForEachMeta(meta => text += meta.Name + "\n");
            File.WriteAllText(path, text);
            // The written path is reported back through the context.
            context.paths.Add(path);
        }
    }

    /// <summary>
    /// Replacing "Shade" by "Color" keeps the type name's length, which the renamed enum test
    /// relies on.
    /// </summary>
    public enum Shade
    {
        Light,
        Dark
    }
}
