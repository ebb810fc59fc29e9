/*
 * Replays editor jobs from the host, each test with its own EditorSession: extracting fields from
 * a type, code generation with an unknown generator class, a batch binder row's target, a string
 * formatter on cells, and the batch binder's graph window. Choose picks a context-menu item by its
 * text rather than its position, and BatchWithGraphRow sets up a batch binder with one graph row
 * for the tests that need one.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    /// <summary>Jobs a new user tried from the host that went wrong in the runtime</summary>
    public class UseFaultTests
    {
        /// <summary>a user's component the batch binder writes to</summary>
        public class UseFaultTarget : MonoBehaviour
        {
            public string title;
        }

        /// <summary>a user's string formatter for text values</summary>
        public class NoteFormatter : BGStringFormatter<string>
        {
            /// <summary>
            /// Wraps the value in angle brackets, so a cell holding hello is drawn as
            /// &lt;hello&gt;.
            /// </summary>
            public string ToString(string value) => "<" + value + ">";
        }

        /// <summary>chooses the item of the shown context menu with this text</summary>
        private static void Choose(EditorSession session, string item)
        {
            // Each menu line ends with ": " and the item text, and the line's position is the
            // index given to choose. If no line matches, the test fails and lists the whole menu.
            var lines = Imgui.DescribeMenu().Split('\n');
            var index = Array.FindIndex(lines, line => line.EndsWith(": " + item));
            Assert.True(index >= 0, "no menu item [" + item + "] in: " + string.Join(", ", lines));
            session.Run("choose " + index);
            session.Run("show");
        }

        /// <summary>the batch binder's inspector with a graph row for its own GameObject</summary>
        private static BGDataBinderBatchGo BatchWithGraphRow(EditorSession session)
        {
            session.Run("inspect BGDataBinderBatchGo");
            // Takes the last BGDataBinderBatchGo found. The target component goes on its
            // GameObject before the drop so the row can point at it.
            var batch = UnityEngine.Object.FindObjectsOfType<BGDataBinderBatchGo>().Last();
            batch.gameObject.AddComponent<UseFaultTarget>();
            // Dropping the binder onto the last Box control adds the graph row for its own
            // GameObject.
            session.Run("drop BGDataBinderBatchGo " + Imgui.Controls.Last(c => c.Kind == "Box").Index);
            return batch;
        }

        [Fact]
        public void FieldsExtractedFromRectAreFloatFields()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var shapes = new BGMetaRow(BGRepo.I, "Shapes");
            session.Click("Configuration");
            session.Click("Shapes");
            session.Click("Tools");
            Choose(session, "Extract fields");
            session.Set("Language.Extract.Class", "UnityEngine.Rect");
            session.Click("Common.Extract");
            session.Click("Language.Extract.CreateFields");
            // Rect's width member m_Width must come out as a float field.
            Assert.IsType<BGFieldFloat>(shapes.GetField("m_Width"));
        }

        [Fact]
        public void CodeGenWithUnknownGeneratorSaysItCanNotCreateIt()
        {
            var session = new EditorSession();
            session.Run("menu Window/BGDatabase");
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            session.Click("Settings");
            session.Click("Main");
            // The settings are saved to JSON, edited to name a generator class that does not
            // exist, and loaded back before Code gen runs.
            var file = Path.Combine(Application.dataPath, "settings.json");
            Windows.PanelAnswer = file;
            session.Click("Save as...");
            var settings = JsonNode.Parse(File.ReadAllText(file));
            settings["CodeGenMonoBehaviorClasses"]["SourceFolder"] = "Assets/Generated";
            settings["CodeGenMonoBehaviorClasses"]["GeneratorClass"] = "No.Such.Generator";
            File.WriteAllText(file, settings.ToJsonString());
            session.Click("Load...");
            session.Click("Save settings");
            session.Run("show");
            session.Run("show");

            // Console.Error is swapped for a StringWriter only around the Code gen click and
            // restored in finally, whatever the click does, so the error text can be read.
            var log = new StringWriter();
            var error = Console.Error;
            Console.SetError(log);
            try
            {
                session.Click("Code gen");
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("Can not create the code generator No.Such.Generator", log.ToString());
        }

        [Fact]
        public void BatchBinderRowTakesTheChosenTargetAndDashClearsIt()
        {
            var session = new EditorSession();
            var row = BatchWithGraphRow(session).GraphBinders.Single();
            // Picking UseFaultTarget/title sets both the component and the field name. The button
            // then reads UseFaultTarget.title, and its dash item clears the component.
            session.Click("<not selected>");
            Choose(session, "UseFaultTarget/title");
            Assert.IsType<UseFaultTarget>(row.TargetComponent);
            Assert.Equal("title", row.TargetFieldName);
            session.Click("UseFaultTarget.title");
            Choose(session, "-");
            Assert.Null(row.TargetComponent);
        }

        [Fact]
        public void CellsOfAFieldWithAStringFormatterShowItsText()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "Items");
            var note = new BGFieldText(items, "note");
            items.NewEntity();
            note[0] = "hello";
            session.Click("Configuration");
            session.Click("Items");
            // The click three controls before the note label brings up the menu holding the string
            // formatter item.
            session.Run("click " + (session.Index("note") - 3));
            Choose(session, "String formatter [[none]]");
            session.Set("Formatter", typeof(NoteFormatter).FullName);
            session.Run("close");
            session.Click("Database");
            session.Click("Items");
            Assert.True(session.Has("<hello>"));
        }

        [Fact]
        public void BatchBinderGraphWindowKeepsItsGraphAfterAnEdit()
        {
            var session = new EditorSession();
            BatchWithGraphRow(session);
            session.Click("Open");
            var shown = session.Run("search");
            // Search lists entries as "number: text". The number of the string literal entry is
            // passed to entry, and after a redraw the graph must not be reported as deleted or
            // changed.
            session.Run("entry " + shown.Split('\n').First(line => line.Contains("string literal")).Split(':')[0]);
            session.Run("show");
            Assert.DoesNotContain("deleted or changed", session.Run("elements"));
        }
    }
}
