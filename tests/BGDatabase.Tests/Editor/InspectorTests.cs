/*
 * Drives the editor host through an EditorSession to check how the inspectors of BGDatabase
 * references and components behave when a user works them. Most tests open a new database, build
 * an "items" table by code, inspect a component, then click and set controls found by label.
 * Finally they read the component or the database back. A control's index is found as an offset
 * from a label, so the tests depend on the order in which the drawers lay out their controls. Pick
 * and AddTarget run "show" so that the next lookup sees a freshly drawn frame.
 */
using System;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    public class InspectorTests
    {
        /// <summary>a user's component with a field of each reference type the drawers show</summary>
        public class InspectorTestReferences : MonoBehaviour
        {
            /// <summary>
            /// Each reference starts out empty and non-null, so its drawer has an object to fill;
            /// after picking, the test reads the component back.
            /// </summary>
            public BGMetaReference metaReference = new BGMetaReference();
            public BGEntityReference entityReference = new BGEntityReference();
            public BGEntityListReference entityListReference = new BGEntityListReference();
            public BGFieldReference fieldReference = new BGFieldReference();
            public BGCellReference cellReference = new BGCellReference();
            public BGViewReference viewReference = new BGViewReference();
            public BGViewEntityReference viewEntityReference = new BGViewEntityReference();
        }

        /// <summary>a user's component the binders write to</summary>
        public class InspectorTestTarget : MonoBehaviour
        {
            /// <summary>
            /// count matches the items table's int field, title receives template and graph
            /// results, and bgId holds a row id as text for the database binder.
            /// </summary>
            public int count;
            public string title;
            public string bgId;
        }

        /// <summary>adds the target component to the inspected GameObject, as a user does in the scene</summary>
        private static InspectorTestTarget AddTarget<T>(EditorSession session) where T : Component
        {
            // The session constructor destroys every GameObject, so the T found is the one that
            // "inspect" created. The target joins that GameObject, and "show" redraws so the
            // inspector lists it.
            var target = UnityEngine.Object.FindObjectsOfType<T>().Last().gameObject.AddComponent<InspectorTestTarget>();
            session.Run("show");
            return target;
        }

        /// <summary>
        /// Builds table "items" with an int field "count" and rows row0, row1 and row2 holding 10,
        /// 11 and 12. The tests' expected values come from here: row1 gives 11 and row2 gives 12.
        /// </summary>
        private static BGMetaEntity Items()
        {
            var meta = new BGMetaRow(BGRepo.I, "items");
            var count = new BGFieldInt(meta, "count");
            for (var i = 0; i < 3; i++)
            {
                var entity = meta.NewEntity();
                entity.Name = "row" + i;
                count[entity.Index] = 10 + i;
            }
            return meta;
        }

        /// <summary>clicks the control at index (a drawer's button), then the given items in the window it opens, then closes what is left open</summary>
        private static void Pick(EditorSession session, int index, params string[] items)
        {
            // The drawer's button opens a picking window, and "show" draws it so its items become
            // controls that Click can find.
            session.Run("click " + index);
            session.Run("show");
            foreach (var item in items) session.Click(item);
            while (Windows.Open.Count > 1) session.Run("close");
            session.Run("show");
        }

        [Fact]
        public void DrawersPickTheirObjectsAndTheReferencesResolveToThem()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var items = Items();
            var view = new BGMetaView(BGRepo.I, "things");
            view.Mappings.Add(items.Id);
            session.Run("inspect InspectorTestReferences");
            // The control at label+1 picks the table. Once a table is set, label+3 picks the row
            // or field, and the cell drawer has a third button at label+5 for the row.
            Pick(session, session.Index("metaReference") + 1, "items");
            Pick(session, session.Index("entityReference") + 1, "items");
            Pick(session, session.Index("entityReference") + 3, "row1");
            Pick(session, session.Index("entityListReference") + 1, "items");
            // Both rows are clicked in one picking window, so the list holds row0 and then row2,
            // as checked below.
            Pick(session, session.Index("entityListReference") + 3, "row0", "row2");
            Pick(session, session.Index("fieldReference") + 1, "items");
            Pick(session, session.Index("fieldReference") + 3, "count");
            Pick(session, session.Index("cellReference") + 1, "items");
            Pick(session, session.Index("cellReference") + 3, "count");
            Pick(session, session.Index("cellReference") + 5, "row2");
            Pick(session, session.Index("viewReference") + 1, "things");
            Pick(session, session.Index("viewEntityReference") + 1, "things");
            // A view entity is picked in two steps: first the view's mapped table, then the row.
            Pick(session, session.Index("viewEntityReference") + 3, "items", "row1");

            var target = UnityEngine.Object.FindObjectsOfType<InspectorTestReferences>().Last();
            Assert.Same(items, target.metaReference.Meta);
            Assert.Equal("row1", target.entityReference.Entity.Name);
            Assert.Equal(new[] { "row0", "row2" }, target.entityListReference.Entities.Select(e => e.Name));
            Assert.Equal("count", target.fieldReference.Field.Name);
            Assert.Equal("count", target.cellReference.Field.Name);
            Assert.Equal("row2", target.cellReference.Entity.Name);
            Assert.Same(view, target.viewReference.View);
            Assert.Equal("row1", target.viewEntityReference.Entity.Name);
            // The drawer labels its button with the picked row's name.
            Assert.Contains("Button [row1]", session.Run("show"));
        }

        [Fact]
        public void EntityGoPicksTableAndRowStepsCopiesPastesAndSavesRowFields()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var items = Items();
            session.Run("inspect BGEntityGo");
            Pick(session, session.Index("Table") + 1, "items");
            // The skip of 1 takes the second control labelled "Entity", the row picker, rather
            // than the first.
            Pick(session, session.Index("Entity", 1) + 1, "row0");
            // After row0 is picked the pager reads "1/3"; the button just after it steps to row1,
            // which Copy then copies.
            session.Run("click " + (session.Index("1/3") + 1));
            session.Click("Copy");
            // The button just before "2/3" steps back to row0, and the following "show" confirms
            // that. Pasting then makes the component point at the copied row1.
            session.Run("click " + (session.Index("2/3") - 1));
            Assert.Contains("Button [row0]", session.Run("show"));
            session.Click("Paste");
            var target = UnityEngine.Object.FindObjectsOfType<BGEntityGo>().Last();
            Assert.Equal("row1", target.Entity.Name);
            // Sets row1's count control to 42. BGRepo.Load rereads the database, so finding 42 at
            // index 1 shows that Save wrote it.
            session.Run("set " + (session.Index("count") + 1) + " 42");
            session.Click("Save");
            BGRepo.Load();
            Assert.Equal(42, BGRepo.I["items"].GetEntity(1).Get<int>("count"));
        }

        [Fact]
        public void EntityGoTakesRowDraggedFromTable()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var items = Items();
            session.Click("Configuration");
            session.Click("Database");
            session.Click("items");
            // In the table grid a row's control is found by its id text; the row is then dropped
            // on the Entity picker.
            session.Run("drag " + session.Index(items.GetEntity(1).Id.ToString()));
            session.Run("inspect BGEntityGo");
            Pick(session, session.Index("Table") + 1, "items");
            session.Run("drop " + (session.Index("Entity", 1) + 1));
            Assert.Equal("row1", UnityEngine.Object.FindObjectsOfType<BGEntityGo>().Last().Entity.Name);
        }

        [Fact]
        public void BatchBinderAddsRowForDroppedSceneObject()
        {
            var session = new EditorSession();
            var hero = new GameObject("hero");
            session.Run("inspect BGDataBinderBatchGo");
            // The drop names the GameObject "hero" and targets the first Box control drawn.
            session.Run("drop hero " + Imgui.Controls.First(c => c.Kind == "Box").Index);
            var batch = UnityEngine.Object.FindObjectsOfType<BGDataBinderBatchGo>().Last();
            Assert.Same(hero, batch.FieldBinders.Single().TargetGameObject);
        }

        [Fact]
        public void WithIdGeneratesCopiesClearsAndPastesItsId()
        {
            var session = new EditorSession();
            // A freshly added BGWithId has an empty Id, and the inspector says so.
            Assert.Contains("Id is not set", session.Run("inspect BGWithId"));
            var target = UnityEngine.Object.FindObjectsOfType<BGWithId>().Last();
            session.Click("New Id");
            var generated = target.Id;
            Assert.False(generated.IsEmpty);
            session.Click("Copy");
            // Clearing shows the "Id is not set" message again, and Paste then restores the id
            // that was copied before.
            Assert.Contains("Id is not set", session.Click("Clear"));
            Assert.True(target.Id.IsEmpty);
            session.Click("Paste");
            Assert.Equal(generated, target.Id);
        }

        [Fact]
        public void RowBinderBindsRowToComponentAndBack()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var items = Items();
            session.Run("inspect BGDataBinderRowGo");
            var target = AddTarget<BGDataBinderRowGo>(session);
            // The second "Target" control takes the component by its type name.
            session.Run("set " + session.Index("Target", 1) + " InspectorTestTarget");
            Pick(session, session.Index("Entity") + 1, "items");
            Pick(session, session.Index("Entity", 1) + 1, "row1");
            // Bind copies row1's count (11) into the component, and Reverse bind writes the
            // component's 5 back into the row.
            session.Click("Bind");
            Assert.Equal(11, target.count);
            target.count = 5;
            session.Click("Reverse bind");
            Assert.Equal(5, items.GetEntity(1).Get<int>("count"));
        }

        [Fact]
        public void FieldBinderBindsCellToComponentMember()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            Items();
            session.Run("inspect BGDataBinderFieldGo");
            var target = AddTarget<BGDataBinderFieldGo>(session);
            // Picking System.Int32 as the type makes the Bindings menu list int members, and item
            // 1 is InspectorTestTarget/count.
            Pick(session, session.Index("Target:") + 1, "System.Int32");
            session.Run("click " + (session.Index("Bindings") + 1));
            Assert.Contains("1: InspectorTestTarget/count", Imgui.DescribeMenu());
            session.Run("choose 1");
            Pick(session, session.Index("Config") + 1, "items");
            Pick(session, session.Index("Field") + 1, "count");
            Pick(session, session.Index("Entity") + 1, "row2");
            session.Click("Bind");
            // The cell is items.count at row2, so Bind writes 12.
            Assert.Equal(12, target.count);
        }

        [Fact]
        public void TemplateBinderBindsFilledTemplateToComponentMember()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            Items();
            session.Run("inspect BGDataBinderTemplateGo");
            var target = AddTarget<BGDataBinderTemplateGo>(session);
            session.Run("click " + (session.Index("Bindings") + 1));
            session.Run("choose 1");
            // The placeholder names table, field and row: {items.count.row1} resolves to 11, which
            // gives "Count: 11".
            session.Run("set " + (session.Index("Live update") + 1) + " Count: {items.count.row1}");
            session.Click("Bind");
            Assert.Equal("Count: 11", target.title);
        }

        [Fact]
        public void GraphBinderBindsGraphResultToComponentMember()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            session.Run("inspect BGDataBinderGraphGo");
            var target = AddTarget<BGDataBinderGraphGo>(session);
            session.Run("click " + (session.Index("Bindings") + 1));
            session.Run("choose 1");
            session.Click("Open");
            // The host prints graph elements as lines of the form "number: text". The string
            // literal's number is read from the search listing, and "entry" returns a new listing
            // used for the later steps.
            var shown = session.Run("entry " + GraphElement(session.Run("search"), "string literal"));
            // The skip of 1 presses the second line that shows an empty-string button.
            session.Run("press " + GraphElement(shown, "Button \"\"", 1));
            session.Run("put 1 hello");
            session.Run("close");
            // Connecting the literal's value output to the result input makes the graph return
            // "hello".
            session.Run("connect " + GraphElement(shown, "Value [string]") + " " + GraphElement(shown, "Result [string]"));
            session.Run("close");
            session.Click("Bind");
            Assert.Equal("hello", target.title);
        }

        /// <summary>the number of the (skip+1)-th listed graph element whose line has this text</summary>
        private static int GraphElement(string shown, string text, int skip = 0)
        {
            // For the line "5: Value [string]", splitting at ':' gives "5", which parses to 5.
            // First throws if no line contains the text.
            return int.Parse(shown.Split('\n').Where(line => line.Contains(text)).Skip(skip).First().Split(':')[0]);
        }

        [Fact]
        public void DatabaseBinderBindsEachObjectHoldingRowIdToItsRow()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var items = Items();
            var target = new GameObject("holder").AddComponent<InspectorTestTarget>();
            // The holder carries row2's id as text, so binding it writes row2's count, 12.
            target.bgId = items.GetEntity(2).Id.ToString();
            Assert.Contains("mapped GameObjects", session.Run("inspect BGDataBinderDatabaseGo"));
            session.Click("Bind");
            Assert.Equal(12, target.count);
        }

        [Fact]
        public void ComponentsBinderBindsTemplateToEveryComponentOfTheClassInPlayMode()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            Items();
            session.Run("show");
            session.Click("Save repo");
            var targets = new[] { new GameObject("a").AddComponent<InspectorTestTarget>(), new GameObject("b").AddComponent<InspectorTestTarget>() };
            session.Run("inspect BGDataBinderComponentsGo");
            session.Set("Component class name", typeof(InspectorTestTarget).FullName);
            session.Run("click " + (session.Index("Binding target") + 1));
            var members = Imgui.DescribeMenu().Split('\n');
            // The position of the menu line ending in ": title (field)" is the number passed to
            // choose.
            session.Run("choose " + Array.FindIndex(members, item => item.EndsWith(": title (field)")));
            session.Click("Template");
            session.Click("Auto update");
            session.Run("play");
            // In play mode, the control just before "Auto update" holds the template. With Auto
            // update on, setting it fills title on both components with "Count: 12", and that
            // value is checked after stopping.
            session.Run("set " + (session.Index("Auto update") - 1) + " Count: {items.count.row2}");
            session.Run("stop");
            Assert.All(targets, target => Assert.Equal("Count: 12", target.title));
        }
    }
}
