/*
 * Drives the editor windows through EditorSession's text commands (click, set, connect, copy,
 * paste, search, entry) and checks the database they change. Each test first opens a new saved
 * database with table items, an int field count, the field or fields it needs and rows row0 to
 * row2. Controls are mostly found as offsets from a label's index in Imgui.Controls, so the
 * offsets follow the order in which the windows draw their controls. Element numbers are read from
 * the "N: text" lines that commands such as elements and search print.
 */
using System;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    public class CalcGraphTests
    {
        [Fact]
        public void EditsAGraphAndSavesItWithItsField()
        {
            var session = new EditorSession();
            // The field made here is the calc field whose cell row0 opens; Create gives the cell a
            // graph, whose button shows its 2 units, start and result.
            OpenTable(session, meta => new BGFieldCalcInt(meta, "calc"));
            ClickCell(session, "row0");
            session.Click("Create");
            session.Run("show");
            session.Click("Content 2 units");
            session.Run("show");

            // variables: add x and y, give x a value, delete y
            session.Run("click " + (session.Index("Export") + 1));
            AddVariable(session, "x");
            AddVariable(session, "y");
            // The control three after x takes x's value; the one just before y deletes y.
            session.Run("set " + (session.Index("x") + 3) + " 5");
            session.Run("click " + (session.Index("y") - 1));
            Assert.False(session.Has("y"));

            // nodes: get x into the result, an int literal copied and pasted, the copy deleted
            AddNode(session, "Get x (int)");
            var shown = session.Run("elements");
            // Connect takes two element numbers from the listing: the output Value port of Get x
            // and the Result input.
            shown = session.Run("connect " + Element(shown, "Value [int]\" Output") + " " + Element(shown, "Result [int]"));
            Assert.Contains("\"Get x.Value [int]\" -> \"Set result.Result [int]\"", shown);
            shown = AddNode(session, "int literal");
            session.Run("copy " + Element(shown, "\"int literal\""));
            shown = session.Run("paste");
            // After the paste there are two literals; skip 1 picks the second listed one for
            // deletion.
            Assert.Equal(2, Count(shown, "\"int literal\""));
            shown = session.Run("delete " + Element(shown, "\"int literal\"", 1));
            Assert.Equal(1, Count(shown, "\"int literal\""));

            var calc = (BGFieldCalcInt) BGRepo.I["items"].GetField("calc");
            var graph = calc.GetStoredValue(0).Graph;
            // Start, result, Get x and one literal make 4 units; the cell computes x's value, 5.
            Assert.Equal(4, graph.UnitsCount);
            Assert.Equal(5, calc[BGRepo.I["items"][0].Id]);

            session.Run("close");
            session.Click("Save repo");
            session.Run("show");
            session.Run("show"); // the save runs two editor updates later
            // Loading the saved database must give back the same graph and value, so the graph was
            // saved with its field.
            BGRepo.Load();
            var loaded = (BGFieldCalcInt) BGRepo.I["items"].GetField("calc");
            Assert.Equal(graph.ToJsonString(), loaded.GetStoredValue(0).Graph.ToJsonString());
            Assert.Equal(5, loaded[BGRepo.I["items"][0].Id]);
        }

        [Fact]
        public void CalcFieldCellsShowWhatTheFieldGraphComputesAndActionCellsOpenTheirFormula()
        {
            var session = new EditorSession();
            OpenTable(session, meta =>
            {
                new BGFieldCalcInt(meta, "calc");
                new BGFieldCalcAction(meta, "act");
            });
            // This graph belongs to the field, not to one cell: it counts the rows of items.
            CreateFieldGraph(session);
            var shown = AddNode(session, "Count items.Field ..");
            session.Run("connect " + Element(shown, "Count [int]") + " " + Element(shown, "Result [int]"));
            session.Run("close");
            Assert.Contains("Formulas exist", session.Run("show"));

            session.Click("Database");
            session.Click("items");
            // Every row's calc cell shows the row count, and the next draw after a new row shows
            // 4.
            Assert.Equal("3", CellAfter("row2").Label);
            BGRepo.I["items"].NewEntity();
            session.Run("show");
            Assert.Equal("4", CellAfter("row0").Label);

            // Skipping one button reaches row0's act cell; an action graph starts with only the
            // start unit and offers no Set result node.
            ClickCell(session, "row0", 1);
            Assert.Contains("Empty Value", session.Run("show"));
            session.Click("Create");
            session.Run("show");
            session.Click("Content 1 units");
            Assert.Contains("BGCalcNodeViewStart", session.Run("elements"));
            Assert.DoesNotContain("Set result", session.Run("search"));
        }

        [Fact]
        public void RowSetsThePublicVariablesOfItsFieldGraphAndRevertsThem()
        {
            var session = new EditorSession();
            OpenTable(session, meta => new BGFieldCalcInt(meta, "calc"));
            CreateFieldGraph(session);
            session.Run("click " + (session.Index("Export") + 1));
            AddVariable(session, "x");
            // The same offset, Index("x") + 2, takes True here and 7 in the row's window below, so
            // it lands on different controls in the two windows.
            session.Run("set " + (session.Index("x") + 2) + " True");
            var shown = AddNode(session, "Get x (int)");
            session.Run("connect " + Element(shown, "Value [int]\" Output") + " " + Element(shown, "Result [int]"));
            session.Run("close");
            session.Click("Database");
            session.Click("items");

            // row0's own value of x: only its cell changes
            ClickCell(session, "row0");
            session.Run("set " + (session.Index("x") + 2) + " 7");
            session.Run("close");
            Assert.Equal("7", CellAfter("row0").Label);
            // row1 has no value of its own and keeps the graph's value of x, 0.
            Assert.Equal("0", CellAfter("row1").Label);

            // the encoding column's revert button gives the row the graph's value back
            ClickCell(session, "row0");
            session.Run("click " + (session.Index("x") + 4));
            session.Run("close");
            Assert.Equal("0", CellAfter("row0").Label);
            // After the revert the row stores no value of its own.
            Assert.Null(((BGFieldCalcInt) BGRepo.I["items"].GetField("calc")).GetStoredValue(0));
        }

        [Fact]
        public void BinderButtonTextAndColoringRuleOpenTheirGraphs()
        {
            var session = new EditorSession();
            OpenTable(session, meta => new BGFieldRelationSingle(meta, "ref", meta));

            // a graph binder's inspector
            session.Run("inspect BGDataBinderGraphGo");
            session.Click("Open");
            // The binder's graph has a string result; the two closes shut the graph window and
            // then the inspector.
            Assert.Contains("Result [string]", AddNode(session, "string literal"));
            session.Run("close");
            session.Run("close");

            // a batch binder's graph row, added by dropping a scene object on its graph table: the graph is saved in the row
            session.Run("inspect BGDataBinderBatchGo");
            // Drops onto the last Box drawn, the batch binder's graph table.
            session.Run("drop BGDataBinderBatchGo " + Imgui.Controls.Last(c => c.Kind == "Box").Index);
            session.Click("Open");
            AddNode(session, "string literal");
            session.Run("close");
            var graphRow = UnityEngine.Object.FindObjectsOfType<BGDataBinderBatchGo>().Last().GraphBinders.Single();
            Assert.Equal(3, graphRow.Graph.UnitsCount);
            // Start, result and the literal make 3 units, and GraphContent holds the graph's bytes
            // as Base64.
            Assert.Equal(Convert.ToBase64String(graphRow.Graph.ToBytes()), graphRow.GraphContent);
            session.Run("close");

            // a relation field's cell button text, as a graph: the graph edited is kept in the field's settings
            session.Click("Configuration");
            session.Click("items");
            OpenButtonTextSettings(session);
            session.Run("set " + session.Index("Enabled") + " True");
            session.Run("set " + session.Index("Mode") + " Graph");
            // After Enabled and Mode Graph, the settings offer Edit graph; reopening it shows the
            // literal added before.
            session.Click("Edit graph");
            session.Run("show");
            AddNode(session, "string literal");
            session.Run("close");
            OpenButtonTextSettings(session);
            session.Click("Edit graph");
            Assert.Contains("\"string literal\"", session.Run("elements"));
            session.Run("close");

            // a row coloring rule of the table, as a graph
            session.Click("Settings");
            session.Click("Editor");
            // The control after the Row coloring label turns row coloring on.
            session.Run("set " + (session.Index("Row coloring") + 1) + " True");
            session.Click("Coloring");
            session.Run("show");
            session.Click("Entity");
            session.Click("items");
            // The second items label is in the coloring rules; the control after it picks the
            // rule's mode.
            session.Run("set " + (session.Index("items", 1) + 1) + " Graph");
            session.Click("Edit ...");
            session.Run("show");
            Assert.Contains("Result [Color]", AddNode(session, "Color literal"));
            session.Run("close");
            session.Click("Edit ...");
            Assert.Contains("\"Color literal\"", session.Run("elements"));
        }

        /// <summary>a saved database with table items (count, the given field, rows row0..row2), shown in the window</summary>
        private static void OpenTable(EditorSession session, Action<BGMetaEntity> fields)
        {
            // The database is saved, the window closed and reopened from the menu, so the window
            // shows the saved table.
            session.OpenWithNewDatabase();
            var meta = new BGMetaRow(BGRepo.I, "items");
            var count = new BGFieldInt(meta, "count");
            fields(meta);
            for (var i = 0; i < 3; i++)
            {
                var row = meta.NewEntity();
                row.Name = "row" + i;
                count[row.Index] = 10 + i;
            }
            session.Click("Save repo");
            session.Run("close");
            session.Run("menu Window/BGDatabase");
            session.Click("items");
        }

        /// <summary>the calc field's settings in the Configuration tab: a new formula, opened in the calc window</summary>
        private static void CreateFieldGraph(EditorSession session)
        {
            session.Click("Configuration");
            session.Click("items");
            // The control just before the "No calculation" label starts a new formula.
            session.Run("click " + (session.Index("No calculation") - 1));
            session.Run("show");
            session.Click("Create");
            session.Run("show");
        }

        /// <summary>clicks the button cell after the row's name</summary>
        private static void ClickCell(EditorSession session, string rowName, int skip = 0)
        {
            session.Run("click " + CellAfter(rowName, skip).Index);
            session.Run("show");
        }

        private static Control CellAfter(string rowName, int skip = 0)
        {
            // Finds the first control whose value is the row name, then counts buttons drawn after
            // it; First throws if there is no such button.
            var name = Imgui.Controls.First(c => c.Value == rowName).Index;
            return Imgui.Controls.Where(c => c.Index > name && c.Kind == "Button").Skip(skip).First();
        }

        /// <summary>the ref field's Id menu: Cell button text</summary>
        private static void OpenButtonTextSettings(EditorSession session)
        {
            session.Run("click " + (session.Index("ref") - 3));
            // DescribeMenu prints one "N: text" line per menu item; choose takes the number before
            // the colon.
            session.Run("choose " + Imgui.DescribeMenu().Split('\n').First(line => line.Contains("Cell button text")).Split(':')[0]);
            session.Run("show");
        }

        private static void AddVariable(EditorSession session, string name)
        {
            // The control two after the JSON label opens the form for a new variable.
            session.Run("click " + (session.Index("JSON") + 2));
            session.Run("show");
            session.Run("set " + (session.Index("Type") + 1) + " int");
            session.Run("set " + (session.Index("Name") + 1) + " " + name);
            session.Click("Add");
            session.Run("show");
        }

        private static string AddNode(EditorSession session, string entry)
        {
            // Search lists the nodes that can be added; entry adds the chosen one and returns the
            // new listing.
            return session.Run("entry " + Element(session.Run("search"), entry));
        }

        /// <summary>the number of the first (or later) listed element whose line has this text</summary>
        private static int Element(string shown, string text, int skip = 0)
        {
            // For a line such as "7: ..." containing the text, gives 7; skip passes over earlier
            // matching lines.
            return int.Parse(shown.Split('\n').Where(line => line.Contains(text)).Skip(skip).First().Split(':')[0]);
        }

        private static int Count(string shown, string text)
        {
            // Counts listing lines containing the text, such as the two literal lines after a
            // paste.
            return shown.Split('\n').Count(line => line.Contains(text));
        }
    }
}
