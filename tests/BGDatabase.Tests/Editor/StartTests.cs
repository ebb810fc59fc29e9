/*
 * Covers the window's start and its database life cycle: creating a database from the landing
 * page, saving with rolling backups, autosave, reload, asking to save on close, play mode,
 * validation badges, warnings, and a user menu item. OpenWithNewDatabase turns autosave off before
 * opening, so the database file changes only when a test saves it. ClickAndWait gives delayed work
 * its frames before files are read. AddTableMenuItem is the user item the Menu button lists.
 */
using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    /// <summary>A menu item of the repo "Menu" button, as a user's project defines one</summary>
    public class AddTableMenuItem : BGMenuItemRepoDefault
    {
        /// <summary>
        /// The path under which the repo Menu button lists this item.
        /// </summary>
        public override string GetMenuName(BGRepo repo)
        {
            return "Tools/Add table";
        }

        /// <summary>
        /// Runs when the item is chosen, adding a table named fromMenu to the given repo.
        /// </summary>
        public override void Run(BGRepo repo)
        {
            new BGMetaRow(repo, "fromMenu");
        }
    }

    public class StartTests
    {
        /// <summary>
        /// The default database file under Resources that the tests read after saving.
        /// </summary>
        private static readonly string DatabaseFile = Path.Combine(Application.dataPath, "Db", "Resources", "bansheegz_database.bytes");

        /// <summary>a new database from the landing page (which stays on its wizard page once a database was made in this process), autosave off</summary>
        internal static EditorSession OpenWithNewDatabase()
        {
            BGEditorPrefs.RepoAutosave = false;
            var session = new EditorSession();
            session.Run("menu Window/BGDatabase");
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            return session;
        }

        private static EditorSession OpenWithTable(string table)
        {
            var session = OpenWithNewDatabase();
            // One table with one row named row, then a frame so that the window sees the change.
            new BGMetaRow(BGRepo.I, table).NewEntity().Name = "row";
            session.Run("show");
            return session;
        }

        /// <summary>clicks a button whose work the editor delays a few updates (save, reload), and lets the updates run</summary>
        private static void ClickAndWait(EditorSession session, string button)
        {
            session.Click(button);
            session.Run("show");
            session.Run("show");
        }

        [Fact]
        public void LandingPageCreatesDatabaseAndWindowShowsTabs()
        {
            var session = new EditorSession();
            var shown = session.Run("menu Window/BGDatabase");
            Assert.Contains("Welcome to BansheeGz Editor", shown);
            // A second session opens the database after the welcome page has been checked.
            session = OpenWithNewDatabase();
            Assert.True(File.Exists(DatabaseFile));
            shown = session.Run("show");
            Assert.Contains("Tab [Database]", shown);
            Assert.Contains("Tab [Configuration]", shown);
            Assert.Contains("Tab [Settings]", shown);
            // A new database starts with no tables.
            Assert.Equal(0, BGRepo.I.CountMeta);
        }

        [Fact]
        public void SaveWritesDatabaseAndRollsBackups()
        {
            var session = OpenWithTable("items");
            Assert.True(session.Has("Database is changed. "));
            var before = File.ReadAllBytes(DatabaseFile);
            ClickAndWait(session, "Save repo");
            Assert.Contains("items", File.ReadAllText(DatabaseFile));
            Assert.True(session.Has("Database explorer"));
            // Slot Instant0 holds the file as it was before the save.
            var instant = Path.Combine(BGBackups.BackUpFolderForProject, "Instant0", "bansheegz_database.bytes");
            Assert.Equal(before, File.ReadAllBytes(instant));

            var saved = File.ReadAllBytes(DatabaseFile);
            new BGMetaRow(BGRepo.I, "more");
            session.Run("show");
            ClickAndWait(session, "Save repo");
            // The second save rolls the backups: Instant0 now holds the first save's bytes and
            // Instant1 the original file.
            Assert.Equal(saved, File.ReadAllBytes(instant));
            Assert.Equal(before, File.ReadAllBytes(Path.Combine(BGBackups.BackUpFolderForProject, "Instant1", "bansheegz_database.bytes")));
        }

        [Fact]
        public void AutosaveWritesDatabaseAfterChange()
        {
            var session = OpenWithNewDatabase();
            session.Click("Settings");
            session.Click("Editor");
            session.Set("Autosave database", "true");
            try
            {
                new BGMetaRow(BGRepo.I, "items");
                // One frame after the change the file is still unsaved; the autosave lands after
                // three more frames.
                session.Run("show");
                Assert.DoesNotContain("items", File.ReadAllText(DatabaseFile));
                for (var tick = 0; tick < 3; tick++) session.Run("show");
                Assert.Contains("items", File.ReadAllText(DatabaseFile));
            }
            finally
            {
                // Autosave is turned off even on failure, so later tests save only by hand.
                BGEditorPrefs.RepoAutosave = false;
            }
        }

        [Fact]
        public void ReloadReadsDatabaseFromFile()
        {
            var session = OpenWithTable("items");
            ClickAndWait(session, "Save repo");
            new BGMetaRow(BGRepo.I, "unsaved");
            session.Run("show");
            ClickAndWait(session, "Reload");
            Assert.NotNull(BGRepo.I.GetMeta("items"));
            // The reload replaces the loaded database with the file, so the unsaved table is gone.
            Assert.Null(BGRepo.I.GetMeta("unsaved"));
            Assert.True(session.Has("items"));
        }

        [Fact]
        public void ClosingWindowAsksToSaveUnsavedChanges()
        {
            var session = OpenWithTable("items");
            // Declining the dialog closes the window without writing the file.
            Windows.DialogAnswer = false;
            Assert.DoesNotContain("== BGDatabase", session.Run("close"));
            Assert.DoesNotContain("items", File.ReadAllText(DatabaseFile));

            session.Run("menu Window/BGDatabase");
            new BGMetaRow(BGRepo.I, "more");
            // Accepting saves the change; the extra frame runs the delayed save.
            Windows.DialogAnswer = true;
            session.Run("close");
            session.Run("show");
            Assert.Contains("more", File.ReadAllText(DatabaseFile));
        }

        [Fact]
        public void PlayModeLoadsDatabaseAndLeavingItDropsPlayChanges()
        {
            var session = OpenWithTable("items");
            ClickAndWait(session, "Save repo");
            session.Run("play");
            ClickAndWait(session, "Reload");
            Assert.True(session.Has("items"));
            new BGMetaRow(BGRepo.I, "playOnly");
            BGRepo.I.GetMeta("items").NewEntity();
            session.Run("show");

            session.Run("stop");
            session.Run("show");
            Assert.Null(BGRepo.I.GetMeta("playOnly"));
            // After stop, the table and row added during play are gone, and items keeps its one
            // saved row.
            Assert.Equal(1, BGRepo.I.GetMeta("items").CountEntities);
            Assert.True(session.Has("Database explorer"));
        }

        private static int Badges()
        {
            // Counts the Label controls titled Validation in the current frame, one for each badge
            // drawn.
            return Imgui.Controls.Count(c => c.Kind == "Label" && c.Label == "Validation");
        }

        [Fact]
        public void ValidationShowsErrorBadges()
        {
            var session = OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "items");
            var title = new BGFieldString(items, "title") { Required = true };
            items.NewEntity().Name = "row";
            // The window is reopened so that it starts with validation off.
            session.Run("close");
            session.Run("menu Window/BGDatabase");
            Assert.Equal(0, Badges());

            session.Click("Validation");
            Assert.Equal(1, Badges());
            session.Click("items");
            // With items open, three badges are drawn.
            Assert.Equal(3, Badges());
            session.Run("set " + (session.Index("row") + 1) + " a title");
            Assert.Equal("a title", title[0]);
            Assert.Equal(0, Badges());

            // Clearing the title through code, then showing a frame, brings the badges back.
            title[0] = "";
            session.Run("show");
            Assert.Equal(3, Badges());
            // Clicking Validation again turns it off, so no badges are drawn.
            session.Click("Validation");
            Assert.Equal(0, Badges());
        }

        [Fact]
        public void WarningsButtonOpensPopup()
        {
            var session = OpenWithNewDatabase();
            Assert.DoesNotContain("Warnings", session.Run("show"));
            // A live update addon set to load on start in the editor raises the warning.
            BGRepo.I.Addons.Add(new BGAddonLiveUpdate { IsLoadingOnStartInEditor = true });
            session.Run("show");
            session.Click("Warnings");
            var shown = session.Run("show");
            Assert.Contains("== Warning!", shown);
            Assert.Contains("Live update plugin is on", shown);
        }

        [Fact]
        public void MenuButtonListsAndRunsUserItems()
        {
            var session = OpenWithNewDatabase();
            // The menu lists the user item at 0, and choosing it runs its Run on the repo.
            Assert.Contains("menu: 0: Tools/Add table", session.Click("Menu"));
            session.Run("choose 0");
            Assert.NotNull(BGRepo.I.GetMeta("fromMenu"));
        }
    }
}
