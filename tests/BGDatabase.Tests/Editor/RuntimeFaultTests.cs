/*
 * Reproduces runtime faults of the editor window. Each test builds tables by code after
 * StartTests.OpenWithNewDatabase, drives the window through the session, and then checks the repo,
 * the saved file or the drawn controls. Save, Reopen and Restart build on one another: Reopen
 * saves and then reopens the window, and Restart also clears BGRepo.DefaultRepoLoaded so that
 * reopening loads the database again. Duplicate works the table's Tools menu.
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
    /// <summary>Runtime faults found by use</summary>
    public class RuntimeFaultTests
    {
        /// <summary>
        /// The first "show" draws the frame holding the Save repo button; two more frames are drawn
        /// after the click before the caller goes on.
        /// </summary>
        private static void Save(EditorSession session)
        {
            session.Run("show");
            session.Click("Save repo");
            session.Run("show");
            session.Run("show");
        }

        /// <summary>saves the tables made by code and opens the window again, showing them</summary>
        private static void Reopen(EditorSession session)
        {
            Save(session);
            session.Run("close");
            session.Run("menu Window/BGDatabase");
        }

        /// <summary>saves and starts again: the window loads the database from its file</summary>
        private static void Restart(EditorSession session)
        {
            Save(session);
            session.Run("close");
            // Clearing this flag makes the reopened window load the database from its file rather
            // than keep the repo in memory.
            BGRepo.DefaultRepoLoaded = false;
            session.Run("menu Window/BGDatabase");
        }

        /// <summary>Configuration tab, the table's Tools > Duplicate under the name, with its data or not</summary>
        private static void Duplicate(EditorSession session, string table, string name, bool withData)
        {
            session.Click("Configuration");
            session.Click(table);
            session.Click("Tools");
            // Menu lines read "number: text", and the number of the line ending in " Duplicate" is
            // passed to choose.
            session.Run("choose " + Imgui.DescribeMenu().Split('\n').First(line => line.EndsWith(" Duplicate")).Split(':')[0]);
            session.Set("Name", name);
            // Clicking Yes asks for the rows to be copied as well.
            if (withData) session.Click("Yes");
            session.Click("Duplicate");
        }

        [Fact]
        public void SavedFormulaNamingTableAndRowLoadsAtNextStart()
        {
            var session = StartTests.OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "items");
            var calc = new BGFieldCalcInt(items, "calc") { Graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Int) };
            items.NewEntity();
            var parts = new BGMetaRow(BGRepo.I, "parts");
            var count = new BGFieldInt(parts, "count");
            parts.NewEntity().Name = "bolt";
            // bolt is parts' row at index 0, so count[0] = 7 is bolt's count.
            count[0] = 7;

            // Get row (table parts, by name "bolt") -> Get parts -> count -> result
            var getRow = new BGCalcUnitGetEntity();
            getRow.Init();
            calc.Graph.AddUnit(getRow);
            // Variable 0 set to Name makes the unit find its row by NameInput ("bolt") in the
            // table given to the meta port.
            getRow.GetVar(0).Value = BGCalcUnitSourceEnum.Name;
            getRow.NameInput.DefaultValue = "bolt";
            ((BGCalcValueInputI)getRow.FindPort("meta")).DefaultValue = parts;
            var get = new BGCalcUnitDbGet();
            get.Init(parts.Id);
            calc.Graph.AddUnit(get);
            getRow.OutValues[0].Connect(get.EntityInput);
            // The output port is named by the count field's id. Connecting it to the first input
            // of the graph's set-result unit makes calc return bolt's count, 7.
            get.FindPort(count.Id.ToString()).Connect(calc.Graph.FindUnits(unit => unit is BGCalcUnitSetResult, null)[0].InValues[0]);
            Assert.Equal(7, calc[0]);
            // a fixed row as an input's value
            var fixedRow = new BGFieldCalcInt(items, "fixedRow") { Graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Int) };
            var getFixed = new BGCalcUnitDbGet();
            getFixed.Init(parts.Id);
            fixedRow.Graph.AddUnit(getFixed);
            getFixed.EntityInput.DefaultValue = parts[0];
            getFixed.FindPort(count.Id.ToString()).Connect(fixedRow.Graph.FindUnits(unit => unit is BGCalcUnitSetResult, null)[0].InValues[0]);
            Assert.Equal(7, fixedRow[0]);
            Restart(session);
            // DefaultRepoErrorOnLoad is used as the failure message, so a failed load reports its
            // error.
            Assert.True(BGRepo.Ok, BGRepo.DefaultRepoErrorOnLoad);
            // After the restart both formulas are read back from the file and must still give 7.
            Assert.Equal(7, ((BGFieldCalcInt)BGRepo.I["items"].GetField("calc"))[0]);
            Assert.Equal(7, ((BGFieldCalcInt)BGRepo.I["items"].GetField("fixedRow"))[0]);
        }

        private static int Badges()
        {
            // Counts the Label controls titled "Validation" in the last frame.
            return Imgui.Controls.Count(c => c.Kind == "Label" && c.Label == "Validation");
        }

        [Fact]
        public void PlayAndStopLeaveTheWindowAsItWas()
        {
            var session = StartTests.OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "items");
            // The title is required and the row is given none, so the row has validation problems
            // to show.
            new BGFieldString(items, "title") { Required = true };
            items.NewEntity().Name = "row";
            Reopen(session);
            session.Click("Validation");

            session.Run("play");
            session.Run("show");
            Assert.True(session.Has("Database explorer") && !session.Has("Database error"));
            Assert.False(session.Has("Database is changed. "));
            session.Click("Reload");
            session.Run("show");
            session.Run("show");
            // A table added during play changes the database, so the window now shows the changed
            // notice.
            new BGMetaRow(BGRepo.I, "playOnly");
            session.Run("show");
            Assert.True(session.Has("Database is changed. "));

            session.Run("stop");
            session.Run("show");
            Assert.True(session.Has("Database explorer") && !session.Has("Database error"));
            session.Click("items");
            // After stopping, the items table shows three badges; setting the row's title clears
            // them to zero.
            Assert.Equal(3, Badges());
            session.Run("set " + (session.Index("row") + 1) + " a title");
            Assert.Equal(0, Badges());
            session.Click("Validation");
        }

        [Fact]
        public void NewRowWithUnparsableDefaultFailsWhole()
        {
            var session = StartTests.OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "items");
            new BGFieldString(items, "title");
            // "abc" cannot be parsed as an int, so a new row's count has no valid default.
            new BGFieldInt(items, "count") { DefaultValue = "abc" };
            new BGFieldString(items, "note");
            Reopen(session);
            session.Click("items");
            session.Click("≡");
            // The click on ≡ leaves no row behind, not even a partial one.
            Assert.Equal(0, items.CountEntities);
            Save(session);
            // Saving afterwards still writes the table's name into the database file.
            Assert.Contains("items", File.ReadAllText(Path.Combine(Application.dataPath, "Db", "Resources", "bansheegz_database.bytes")));
        }

        [Fact]
        public void DuplicatedTableGetsItsOwnNestedTable()
        {
            var session = StartTests.OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "items");
            new BGFieldNested(items, "parts");
            // BGFieldNested makes a nested table named after the field, reached here as
            // BGRepo.I["parts"].
            new BGFieldInt(BGRepo.I["parts"], "count");
            Duplicate(session, "items", "copies", false);
            session.Run("show");

            var copyNested = ((BGFieldNested)BGRepo.I["copies"].GetField("parts")).NestedMeta;
            Assert.NotSame(BGRepo.I["parts"], copyNested);
            Assert.NotNull(copyNested.GetField("count", false));
            // Deleting the copy's nested field must leave the original field's nested table in
            // place.
            BGRepo.I["copies"].GetField("parts").Delete();
            session.Run("show");
            Assert.NotNull(((BGFieldNested)items.GetField("parts")).NestedMeta);
        }

        [Fact]
        public void DuplicatedTableWithDataCopiesNestedRowsAtEachLevel()
        {
            var session = StartTests.OpenWithNewDatabase();
            var bag = new BGMetaRow(BGRepo.I, "bag");
            new BGFieldNested(bag, "parts");
            var parts = (BGMetaNested)BGRepo.I["parts"];
            new BGFieldNested(parts, "screws");
            var pack = bag.NewEntity();
            pack.Name = "pack";
            parts.NewEntity(pack).Name = "strap";
            ((BGMetaNested)BGRepo.I["screws"]).NewEntity(parts.NewEntity(pack)).Name = "pin";
            Duplicate(session, "bag", "bag1", true);
            Restart(session);

            var copy = BGRepo.I["bag1"].GetEntity(0);
            var copiedParts = ((BGFieldNested)copy.Meta.GetField("parts"))[0];
            // The unnamed part's Name is null and is compared as "".
            Assert.Equal(new[] { "strap", "" }, copiedParts.Select(part => part.Name ?? ""));
            Assert.Equal(copy, ((BGMetaNested)copiedParts[0].Meta).GetOwner(copiedParts[0]));
            Assert.Equal("pin", ((BGFieldNested)copiedParts[1].Meta.GetField("screws"))[copiedParts[1].Index].Single().Name);
            // The original nested table still holds only its two rows, because the copies went
            // into the copy's own nested table.
            Assert.Equal(2, BGRepo.I["parts"].CountEntities);
        }

        [Fact]
        public void ViewMapsTableLackingItsFieldAndShowsTheProblem()
        {
            var session = StartTests.OpenWithNewDatabase();
            new BGMetaRow(BGRepo.I, "Parts");
            var goods = new BGMetaView(BGRepo.I, "Goods");
            // The view's own table gets a "count" field, which Parts does not have.
            new BGFieldInt(goods.DelegateMeta, "count");
            session.Click("Configuration");
            session.Click("Goods");
            session.Click("Views (0)");
            // The control just after the second "Parts" label maps Parts into the view.
            session.Run("click " + (session.Index("Parts", 1) + 1));
            Assert.Single(goods.Metas);
            // The mapping is added anyway, and the window reports the missing field.
            Assert.True(session.Has("Error: Table [Parts] has no field [count]"));
        }
    }
}
