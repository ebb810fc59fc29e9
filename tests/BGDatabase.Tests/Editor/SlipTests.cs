/*
 * Checks that counts, files and messages the editor shows match what it did. The cases are DDL
 * export, search match counts, selection counts under a text filter, pinned columns, and the error
 * shown for an unreadable database file. Each test calls OpenTable first, which fills meta with a
 * table named items of named rows and opens it in the Database tab.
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
    /// <summary>Counts, files and messages the editor shows that must match what it did</summary>
    public class SlipTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own session.
        /// </summary>
        private readonly EditorSession session = new EditorSession();
        private BGMetaRow meta;

        /// <summary>a new database with a table "items" of rows row0.., shown in the Database tab</summary>
        private void OpenTable(int rows)
        {
            // the landing page keeps its page (static) from an earlier test of the process
            session.Run("menu Window/BGDatabase");
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            meta = new BGMetaRow(BGRepo.I, "items");
            // Rows are named row0 to row{n-1}, so OpenTable(5) gives row0..row4.
            for (var i = 0; i < rows; i++) meta.NewEntity().Name = "row" + i;
            session.Click("Configuration");
            session.Click("Database");
            session.Click("items");
        }

        [Fact]
        public void ExportDdlWritesTheTablesToThePath()
        {
            OpenTable(0);
            session.Click("Settings");
            session.Click("Command line");
            session.Run("set " + Imgui.Controls.First(c => c.Kind == "TextArea").Index + " export ddl Assets/out.sql");
            session.Click("Run");
            Assert.Equal("CREATE TABLE items", File.ReadAllText(Path.Combine(Application.dataPath, "out.sql")).Trim());
            // A trailing ddl argument writes the same text.
            session.Run("set " + Imgui.Controls.First(c => c.Kind == "TextArea").Index + " export ddl Assets/ddl.sql ddl");
            session.Click("Run");
            Assert.Equal("CREATE TABLE items", File.ReadAllText(Path.Combine(Application.dataPath, "ddl.sql")).Trim());
        }

        [Fact]
        public void SearchAnywhereCountsAllMatches()
        {
            OpenTable(4);
            session.Run("click " + (session.Index("Validation") + 2));
            session.Run("show");
            // All four names contain "row", so the popup reports 4 matches.
            session.Set("Search", "row");
            session.Click("Search", 1);
            session.Run("show");
            Assert.True(session.Has("Click to see all 4 matches found"));
        }

        [Fact]
        public void SelectionPopupCountsTheRowsOfTheTextFilter()
        {
            OpenTable(5);
            // Of row0..row4 only row1 contains "row1", so one row is displayed and none is
            // selected.
            session.Run("set " + (session.Index("Filter") + 1) + " row1");
            session.Run("click " + (session.Index("Selected:") + 6));
            session.Run("show");
            Assert.True(session.Has("Filtered by text (1), add 1 row(s)"));
            Assert.True(session.Has("Selected: 0, not selected: 5, displayed: 1"));
            session.Click("Filtered by text (1), add 1 row(s)");
            session.Run("click " + (session.Index("Selected:") + 6));
            session.Run("show");
            session.Click("Deselect");
            // The control right after the Selected: label shows the selected count.
            Assert.Equal("0", Imgui.Controls[session.Index("Selected:") + 1].Label);
        }

        [Fact]
        public void PinnedColumnsCanBeMovedAndUnpinned()
        {
            OpenTable(1);
            session.Click("Columns");
            session.Run("choose 0");
            session.Run("show");
            session.Click("Pinned columns: off");
            session.Run("show");
            session.Run("click " + (session.Index("name") + 1));
            session.Run("show");
            session.Run("click " + (session.Index("Row") + 1));
            session.Run("show");
            // pinned rows: a name, then up, down and unpin buttons
            session.Run("click " + (session.Index("Row") + 1));
            session.Run("show");
            // In the pinned list, name is followed by up, down and unpin, so +3 is its unpin
            // button, which leaves only row pinned.
            session.Run("click " + (session.Index("name") + 3));
            Assert.Equal(new[] { "row" }, BGSettingsEditor.Model.GetPinnedColumns(meta.Id));
        }

        [Fact]
        public void BrokenDatabaseSaysWhy()
        {
            OpenTable(0);
            // The file is overwritten with text that cannot be read as a database; after a reload
            // and two frames an error label is drawn.
            File.WriteAllText(Path.Combine(Application.dataPath, "Db", "Resources", "bansheegz_database.bytes"), "garbage");
            session.Click("Reload");
            session.Run("show");
            session.Run("show");
            Assert.Contains(Imgui.Controls, c => c.Label != null && c.Label.StartsWith("Database error: Database can not be loaded"));
        }
    }
}
