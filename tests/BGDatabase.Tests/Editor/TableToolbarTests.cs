/*
 * Drives the Database tab of the editor window through an EditorSession, which clicks, types and
 * drags on the recorded IMGUI controls, and checks what the table shows and what the repository
 * holds afterwards. Each test first calls OpenTable, which builds a fresh table and sets the meta,
 * count and title fields that ShownCounts, Counts and ShownRows then read. Controls without a
 * unique label are reached by their position relative to a labelled one, such as the control after
 * "Filter" or two after "Rows", so these offsets follow the toolbar's layout. Pick clicks a popup
 * item and runs show so the next step sees the window redrawn.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    /// <summary>The toolbars above the rows table of the Database tab</summary>
    public class TableToolbarTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own session, and the
        /// fields below are filled by that test's OpenTable.
        /// </summary>
        private readonly EditorSession session = new EditorSession();
        /// <summary>
        /// These are null until OpenTable runs; Counts and the assertions read them.
        /// </summary>
        private BGMetaRow meta;
        private BGFieldInt count;
        private BGFieldString title;

        /// <summary>a table "items" (name, count, title) with rows row0.. (count 10, 9, ..; title t0, t1, t0, ..), shown in the Database tab</summary>
        private void OpenTable(int rows, bool cellProtection = false)
        {
            // the landing page keeps its page (static) from an earlier test of the process
            session.Run("menu Window/BGDatabase");
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            meta = new BGMetaRow(BGRepo.I, "items");
            count = new BGFieldInt(meta, "count");
            title = new BGFieldString(meta, "title");
            // Row i gets count 10 - i and title "t" + i % 2 (% binds tighter than +). With 5 rows
            // the counts are 10, 9, 8, 7, 6 and the titles t0, t1, t0, t1, t0; with 25 rows the
            // counts run down to -14.
            for (var i = 0; i < rows; i++)
            {
                var entity = meta.NewEntity();
                entity.Name = "row" + i;
                count[entity.Index] = 10 - i;
                title[entity.Index] = "t" + i % 2;
            }
            // Only the protection test asks for the modding addon, and it is added before the tab
            // is opened.
            if (cellProtection) BGRepo.I.Addons.Add(new BGAddonModding { EnableCellProtection = true });
            // Going to Configuration, then back to Database, then clicking the table name leaves
            // items shown in the Database tab.
            session.Click("Configuration");
            session.Click("Database");
            session.Click("items");
        }

        /// <summary>the values of the count cells shown, top to bottom</summary>
        private static List<string> ShownCounts()
        {
            // Only the count field is an int field, so the IntFields recorded in the last draw are
            // that column in display order.
            return Imgui.Controls.Where(c => c.Kind == "IntField").Select(c => c.Value).ToList();
        }

        private List<int> Counts()
        {
            // Unlike ShownCounts this reads the stored row order, so it shows reorders made to the
            // data rather than to the view.
            return meta.Select(e => count[e.Index]).ToList();
        }

        /// <summary>clicks a control of a popup, which closes it, and shows the window below</summary>
        private void Pick(string label)
        {
            session.Click(label);
            session.Run("show");
        }

        /// <summary>the pager's "from - to of total" rows</summary>
        private string ShownRows()
        {
            // The pager text sits on the control right after the "Rows" label.
            return Imgui.Controls[session.Index("Rows") + 1].Value;
        }

        [Fact]
        public void TextFilterAndConditionFilterNarrowTheRows()
        {
            OpenTable(5);
            // The filter's text box is the control after its label. Of 5 rows only rows 1 and 3
            // have title t1, so counts 9 and 7 remain.
            session.Run("set " + (session.Index("Filter") + 1) + " t1");
            Assert.Equal(new[] { "9", "7" }, ShownCounts());
            // A blank text removes the text filter and the pager again reports all 5 rows.
            session.Run("set " + (session.Index("Filter") + 1) + " ");
            Assert.Equal("1 - 5 of 5", ShownRows());

            session.Click("⌕");
            // The index 1 picks the second control labelled Filter, since the first is the text
            // filter's label.
            session.Click("Filter", 1);
            session.Run("show");
            // The preset is named big; the condition then built is count more than 7.
            session.Run("set " + (session.Index("Preset name") + 1) + " big");
            session.Click("Add");
            session.Click("Root: Group AND)");
            session.Click("Add condition");
            session.Click("None");
            session.Run("show");
            Pick("count");
            session.Set("Operator", "more");
            // Unlike the other set commands, this one targets the Value control itself, not the
            // one after it.
            session.Run("set " + session.Index("Value") + " 7");
            session.Click("Update");
            Pick("Apply and close");
            // Counts above 7 are 10, 9 and 8, from rows 0 to 2.
            Assert.Equal(new[] { "10", "9", "8" }, ShownCounts());
            // The toolbar's summary line starting with "Filter:" names the active condition.
            Assert.Contains("count more: 7", Imgui.Controls.Select(c => c.Value).First(v => v != null && v.StartsWith("Filter:")));

            // Clear drops the condition so all 5 rows show; choosing from the No name menu brings
            // the saved preset back, as the same three counts prove.
            session.Click("Clear");
            Assert.Equal(5, ShownCounts().Count);
            session.Click("No name");
            session.Run("choose 1");
            Assert.Equal(new[] { "10", "9", "8" }, ShownCounts());
        }

        [Fact]
        public void HeaderSortSortRowsWindowPagerAndSelection()
        {
            OpenTable(25);
            // The counts run from 10 to -14. The first header click puts -14 on top (ascending),
            // the second puts 10 on top (descending).
            session.Click("count");
            Assert.Equal("-14", ShownCounts()[0]);
            session.Click("count");
            Assert.Equal("10", ShownCounts()[0]);

            session.Click("≡", 1);
            session.Run("choose 4");
            session.Click("Add field");
            session.Run("show");
            Pick("title");
            session.Click("Add field");
            session.Run("show");
            Pick("count");
            // Sort rewrites the stored order by title, then count. The t0 rows (even i) come first
            // in ascending count: -14, -12, -10. The last row is in the t1 group.
            session.Click("Sort");
            Assert.Equal(new[] { -14, -12, -10 }, Counts().Take(3));
            Assert.Equal("t0", title[0]);
            Assert.Equal("t1", title[24]);
            session.Run("close");

            // A page size of 0 is accepted, and the pager still shows 10 rows per page: 1 - 10 of
            // 25.
            session.Run("set " + (session.Index("Per page") + 1) + " 0");
            Assert.Equal("1 - 10 of 25", ShownRows());
            // The control two after "Rows" moves to the next page, 11 - 20.
            session.Run("click " + (session.Index("Rows") + 2));
            Assert.Equal("11 - 20 of 25", ShownRows());

            // Clicking the selection cell eight controls after the Id header selects one row. The
            // selected count is the label of the control after "Selected:".
            var selectionCell = session.Index("Id") + 8;
            session.Run("click " + selectionCell);
            Assert.Equal("1", Imgui.Controls[session.Index("Selected:") + 1].Label);
            // The control six after "Selected:" opens a menu. Its All item adds the other 24 rows
            // to the one already selected, giving 25.
            session.Run("click " + (session.Index("Selected:") + 6));
            session.Run("show");
            Pick("All (25), add 24 row(s)");
            Assert.Equal("25", Imgui.Controls[session.Index("Selected:") + 1].Label);
        }

        [Fact]
        public void BatchUpdateBatchCopyAndCopyPasteCells()
        {
            OpenTable(5);
            // Selects the row at Id + 8 and the row whose id cell belongs to entity 2. Count is
            // then set to 5 for the selection.
            session.Run("click " + (session.Index("Id") + 8));
            session.Run("click " + (session.Index(meta.GetEntity(2).Id.ToString()) + 1));
            session.Click("≡", 1);
            session.Run("choose 2");
            session.Click("Select field");
            session.Run("show");
            session.Click("count");
            session.Run("close");
            session.Run("set " + (session.Index("Value") + 1) + " 5");
            // Only rows 0 and 2 change, from 10 and 8 to 5, while 9, 7 and 6 stay. Update all then
            // sets every row to 5.
            session.Click("Update selected (2)");
            Assert.Equal(new[] { 5, 9, 5, 7, 6 }, Counts());
            session.Click("Update all (5)");
            Assert.Equal(new[] { 5, 5, 5, 5, 5 }, Counts());
            session.Run("close");

            session.Click("≡", 1);
            session.Run("choose 3");
            session.Click("Select field");
            session.Run("show");
            // The first field picked is the source and the second the target, so Copy all writes
            // each row's name into its title.
            Pick("name");
            session.Click("Select field");
            session.Run("show");
            Pick("title");
            session.Click("Copy all (5)");
            Assert.Equal(new[] { "row0", "row1", "row2", "row3", "row4" }, meta.Select(e => title[e.Index]));
            session.Run("close");

            // Row 0 is set to 42 in the data while the other rows hold 5, and the cells are read
            // after the Copy click.
            count[0] = 42;
            session.Click("Copy");
            var cells = Imgui.Controls.Where(c => c.Kind == "IntField").Select(c => c.Index).ToList();
            // Ctrl+C on cell 0 copies 42 and Ctrl+V puts it in cell 1. Ctrl+X on cell 2 takes its
            // 5 and leaves 0, and pasting into cell 3 gives 5, so the counts are 42, 42, 0, 5, 5.
            session.Run("key ctrl+C " + cells[0]);
            session.Run("key ctrl+V " + cells[1]);
            session.Run("key ctrl+X " + cells[2]);
            session.Run("key ctrl+V " + cells[3]);
            Assert.Equal(new[] { 42, 42, 0, 5, 5 }, Counts());
        }

        [Fact]
        public void ColumnsOnlyInvalidRowsProtectionAndDeltaFilter()
        {
            OpenTable(2, true);
            session.Click("Columns");
            session.Run("choose 0");
            session.Run("show");
            // After count is hidden, title pinned and the column order changed, the headers read
            // title then name, and no control is labelled count.
            session.Click("count");
            session.Run("show");
            session.Click("Pinned columns: off");
            session.Run("click " + (session.Index("title") + 1));
            session.Run("show");
            session.Click("Column order: off");
            session.Run("click " + (session.Index("name") + 2));
            session.Run("close");
            var headers = Imgui.Controls.Where(c => c.Kind == "Label" && new[] { "name", "count", "title" }.Contains(c.Label)).Select(c => c.Label);
            Assert.Equal(new[] { "title", "name" }, headers);
            Assert.False(session.Has("count"));

            // Making title required and blanking row 1 makes exactly one row invalid. With ⚠ on,
            // the pager shows just that row; a second Validation click shows both again.
            title.Required = true;
            title[1] = "";
            session.Click("Validation");
            session.Click("⚠");
            Assert.Equal("1 - 1 of 1", ShownRows());
            session.Click("Validation");
            Assert.Equal("1 - 2 of 2", ShownRows());

            // The two clicks after Go, then a click on row1's name cell, lock only that one cell
            // in the addon's RepoProtection; row0's name stays editable.
            session.Run("click " + (session.Index("Go") + 2));
            session.Run("click " + (session.Index("Go") + 4));
            session.Run("click " + Imgui.Controls.First(c => c.Kind == "TextField" && c.Value == "row1").Index);
            var protection = BGRepo.I.Addons.Get<BGAddonModding>().RepoProtection;
            Assert.True(protection.IsEditDisabled(meta.Id, meta.NameField.Id, meta[1].Id));
            Assert.False(protection.IsEditDisabled(meta.Id, meta.NameField.Id, meta[0].Id));

            session.Click("Settings");
            // Creates and saves a delta file and enables delta mode. Renaming row0 then makes the
            // C+ filter show only that row, and the delta label reads 0 / 1 / 0.
            session.Click("Delta");
            session.Set("Delta file", "Assets/delta.bytes");
            session.Click("Create file");
            session.Click("Save all");
            session.Run("show");
            session.Click("Enable");
            session.Click("Database");
            session.Run("set " + Imgui.Controls.First(c => c.Kind == "TextField" && c.Value == "row0").Index + " renamed");
            session.Click("C+");
            Assert.Equal("1 - 1 of 1", ShownRows());
            Assert.True(session.Has("Delta: 0 / 1 / 0"));
            // Delta mode is turned off again before the test ends.
            session.Click("Settings");
            session.Click("Disable");
        }

        [Fact]
        public void ColumnEdgeAndHeaderBottomDragResizeColumnAndRows()
        {
            OpenTable(2);
            // Both rectangles are taken before the drags so they can be compared afterwards.
            var header = Imgui.Controls[session.Index("count")].Rect;
            var cell = Imgui.Controls.First(c => c.Kind == "IntField").Rect;
            // The r suffix drags the count header's right edge onto the title header, so the
            // column gets wider.
            session.Run("drag " + session.Index("count") + "r " + session.Index("title"));
            session.Run("show");
            Assert.True(Imgui.Controls[session.Index("count")].Rect.width > header.width);
            // The b suffix drags the header's bottom edge down to the last IntField, so the first
            // count cell gets taller.
            session.Run("drag " + session.Index("count") + "b " + Imgui.Controls.Last(c => c.Kind == "IntField").Index);
            session.Run("show");
            Assert.True(Imgui.Controls.First(c => c.Kind == "IntField").Rect.height > cell.height);
        }

        [Fact]
        public void ToolsCopyRowsToAnotherTableAndClearFieldValues()
        {
            OpenTable(3);
            // The target table other and its amount field are made after the tab is already open.
            var other = new BGMetaRow(BGRepo.I, "other");
            var amount = new BGFieldInt(other, "amount");
            session.Click("≡", 1);
            session.Run("choose 8");
            session.Click("Select...");
            session.Run("show");
            Pick("other");
            // Copies all rows into other with count paired to amount. Each copy keeps its name and
            // count, and items keeps its 3 rows.
            session.Click("All");
            session.Click("Not set");
            session.Run("show");
            Pick("count");
            session.Click("Not set");
            session.Run("show");
            Pick("amount");
            session.Click("Pair");
            session.Click("Apply");
            Assert.Equal(new[] { "row0=10", "row1=9", "row2=8" }, other.Select(e => e.Name + "=" + amount[e.Index]));
            Assert.Equal(3, meta.CountEntities);
            // the second strategy with "Move rows" off keeps the source rows
            session.Click("+Insert New");
            session.Click("Apply");
            Assert.Equal(6, other.CountEntities);
            Assert.Equal(3, meta.CountEntities);
            session.Run("close");

            // Clearing the count field sets every row's count to 0.
            session.Click("≡", 1);
            session.Run("choose 7");
            session.Click("Not set");
            session.Run("show");
            Pick("count");
            session.Click("Apply");
            Assert.Equal(new[] { 0, 0, 0 }, Counts());
            session.Run("close");

            // A sword.png in a folder under Resources becomes a row named sword. Its stored path
            // is relative to Resources and has no extension: Icons/sword.
            var icon = new BGFieldUnityTexture2d(meta, "icon");
            var folder = Path.Combine(Application.dataPath, "Db", "Resources", "Icons");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "sword.png"), new byte[] { 1 });
            session.Click("≡", 1);
            session.Run("choose 6");
            session.Click("Not set");
            session.Run("show");
            Pick("icon");
            // PanelAnswer is the folder the folder picker returns when Select is clicked.
            Windows.PanelAnswer = folder;
            session.Click("Select");
            session.Click("Apply");
            Assert.Equal("Icons/sword", icon.GetStoredValue(meta.FindEntities(e => e.Name == "sword").Single().Index));
        }

        /// <summary>a ScriptableObject type the scan tool fills rows from (its bgId field keeps the row's id)</summary>
        public class Item : ScriptableObject
        {
            /// <summary>
            /// Receives the id of the row made from this asset.
            /// </summary>
            public string bgId;
            public int count;
        }

        /// <summary>the ScriptableObjects scan adds a row per asset of the chosen type, keeps its id in the asset, then updates it</summary>
        [Fact]
        public void ToolsScanScriptableObjectsIntoRows()
        {
            // row0, with count 10, exists before the scan and has no asset behind it.
            OpenTable(1);
            var sword = ScriptableObject.CreateInstance<Item>();
            sword.count = 7;
            UnityEditor.AssetDatabase.CreateAsset(sword, "Assets/Db/sword.asset");
            session.Click("≡", 1);
            session.Run("choose 11");
            session.Set("Intersection", "Item");
            session.Click("Apply");
            Assert.Equal(new[] { "row0=10", "sword=7" }, meta.Select(e => e.Name + "=" + count[e.Index]));
            Assert.Equal(meta.FindEntities(e => e.Name == "sword").Single().Id.ToString(), sword.bgId);

            sword.count = 5;
            // With Delete missing entities on, row0 is removed because it has no asset, and sword
            // takes its new count 5 from the asset.
            session.Click("Delete missing entities");
            session.Click("Apply");
            Assert.Equal(new[] { "sword=5" }, meta.Select(e => e.Name + "=" + count[e.Index]));
        }

        /// <summary>the prefab tools: a component on each row's prefab points at the row; a prefab placed in the scene gets a row</summary>
        [Fact]
        public void ToolsAssignComponentToPrefabsAndScanSceneForPrefabs()
        {
            OpenTable(1);
            var prefab = new BGFieldUnityPrefab(meta, "prefab");
            var folder = Path.Combine(Application.dataPath, "Db", "Resources", "Prefabs");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "hero.prefab"), "");
            File.WriteAllText(Path.Combine(folder, "sword.prefab"), "");
            // Only row0's prefab is set, to Prefabs/hero, so the assign tool puts a BGEntityGo
            // pointing at that row on the hero prefab.
            prefab.SetStoredValue(0, "Prefabs/hero");
            session.Click("≡", 1);
            session.Run("choose 9");
            session.Click("Not set");
            session.Run("show");
            Pick("prefab");
            session.Click("Apply");
            Assert.Equal(meta.GetEntity(0), Resources.Load<GameObject>("Prefabs/hero").GetComponent<BGEntityGo>().Entity);
            session.Run("close");

            // A sword instance in the scene is found by the scene scan and added as a second row
            // with path Prefabs/sword.
            UnityEditor.PrefabUtility.InstantiatePrefab(Resources.Load<GameObject>("Prefabs/sword"));
            session.Click("≡", 1);
            session.Run("choose 10");
            session.Click("Not set");
            session.Run("show");
            Pick("prefab");
            session.Click("Apply");
            Assert.Equal(new[] { "Prefabs/hero", "Prefabs/sword" }, meta.Select(e => prefab.GetStoredValue(e.Index)));
        }

        /// <summary>Ctrl+arrow keys move the keyboard focus from a focused cell to the cell beside it</summary>
        [Fact]
        public void CtrlArrowsMoveFocusBetweenCells()
        {
            OpenTable(3);
            // Focus starts on row0's count cell. Ctrl+Down moves it to row1's count, then
            // Ctrl+Right to row1's title, which is t1. Each move is followed by two show runs
            // before keyboardControl is read.
            session.Run("click " + Imgui.Controls.First(c => c.Kind == "IntField").Index);
            session.Run("key ctrl+DownArrow");
            session.Run("show");
            session.Run("show");
            Assert.Equal(Imgui.Controls.Where(c => c.Kind == "IntField").ElementAt(1).Id, GUIUtility.keyboardControl);
            session.Run("key ctrl+RightArrow");
            session.Run("show");
            session.Run("show");
            Assert.Equal(Imgui.Controls.Where(c => c.Kind == "TextField" && c.Value == "t1").First().Id, GUIUtility.keyboardControl);
        }
    }
}
