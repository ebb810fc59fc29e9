/*
 * Exercises the Database tab: OpenDatabaseTab builds a fixed set of tables and rows through the
 * runtime API, then switches tabs so that the tab redraws with them. Tests click controls by label
 * or by offset from a label, open row menus through RowMenu, and assert on entity indexes, counts
 * and values. Some state outlives a test (the landing wizard page, editor settings, Unity's
 * Selection and created objects), so tests reset or clean it up. TableWithEveryFieldType uses
 * reflection to build a field of each concrete runtime field type, so that every cell editor can
 * be opened.
 */
using System;
using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.U2D;
using UnityEngine;
using UnityEngine.U2D;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    public class DatabaseTabTests
    {
        /// <summary>a fresh database with the tables items (rows first, second) and weapons, shown on the Database tab</summary>
        private static EditorSession OpenDatabaseTab(out BGMetaEntity items)
        {
            var session = new EditorSession();
            // the landing page keeps its wizard page (static, as in Unity) from an earlier test
            session.Run("menu Window/BGDatabase");
            // Leaves a wizard page that an earlier test left open, so that OpenWithNewDatabase
            // starts from the landing page.
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            // items gets an int field and the rows first (0) and second (1). weapons starts with
            // no rows.
            items = new BGMetaRow(BGRepo.I, "items");
            new BGFieldInt(items, "count");
            items.NewEntity().Name = "first";
            items.NewEntity().Name = "second";
            new BGMetaRow(BGRepo.I, "weapons");
            // Switching to Configuration and back redraws the Database tab with the tables made
            // through the API.
            session.Click("Configuration");
            session.Click("Database");
            return session;
        }

        private static bool Shows(string text)
        {
            // Requires the trimmed label to equal the text exactly.
            return Imgui.Controls.Exists(c => c.Label != null && c.Label.Trim() == text);
        }

        [Fact]
        public void TableListPicksTablesHidesThemAndShowsFolders()
        {
            var session = OpenDatabaseTab(out var items);
            // The control after "Tables" opens the list's menu. Item 0 opens the view editor,
            // where a new view is created.
            session.Run("click " + (session.Index("Tables") + 1));
            session.Run("choose 0");
            session.Click("New view");
            // The control after "items" hides that table in the new view.
            session.Run("click " + (session.Index("items") + 1));
            session.Run("close");
            Assert.False(Shows("items"));
            session.Click("weapons");
            Assert.True(session.Has("Rows"));

            session.Run("click " + (session.Index("Tables") + 1));
            session.Run("choose 0");
            // The JSON page shows the view as text. Its "Hidden" list holds the id of items.
            session.Click("JSON");
            Assert.Contains("\"Hidden\": [\n    \"" + items.Id + "\"", Imgui.Controls.Find(c => c.Kind == "TextArea").Value);
            session.Click("Tree");
            // The control before "Tables" opens the new-folder popup.
            session.Run("click " + (session.Index("Tables") - 1));
            session.Run("show");
            session.Set("Name:", "Arsenal");
            session.Click("create!");
            session.Run("close");
            Assert.True(Shows("Arsenal") && Shows("FOLDER"));
            session.Click("items");
            Assert.True(session.Has("first") && session.Has("second"));

            // back to the default view (the editor settings outlive the test)
            session.Run("click " + (session.Index("FOLDER") - 2));
            // Restores the default view through item 3 of the menu that the control two before
            // "FOLDER" opens.
            session.Run("choose 3");
            Assert.True(Shows("Tables"));
        }

        [Fact]
        public void RowsAreAddedInBatchesAndDeleted()
        {
            var session = OpenDatabaseTab(out var items);
            session.Click("items");
            // The first "≡" adds a single row, so 2 rows become 3.
            session.Click("≡");
            Assert.Equal(3, items.CountEntities);

            // The second "≡" opens the batch menu. Item 0 adds rows.
            session.Click("≡", 1);
            session.Run("choose 0");
            session.Set("Count", "2");
            // With 3 rows the insert position range is 0-3. Adding 2 at position 0 gives 5 rows
            // and shifts "first" from 0 to 2.
            session.Set("Position (0-3)", "0");
            session.Click("Add");
            session.Run("show");
            Assert.Equal(5, items.CountEntities);
            Assert.Equal("first", items.GetEntity(2).Name);

            // Three controls after the row's name is its delete button.
            session.Run("click " + (session.Index("first") + 3));
            Assert.Equal(4, items.CountEntities);
            Assert.Null(items.GetEntity("first"));

            session.Click("≡", 1);
            // Item 1 deletes a range. Removing three of the four rows leaves one.
            session.Run("choose 1");
            session.Set("To (0-3)", "2");
            session.Click("Delete");
            Assert.Equal(1, items.CountEntities);
        }

        /// <summary>opens the menu of the row's id cell and chooses the item, returns what the next frame shows</summary>
        private static string RowMenu(EditorSession session, BGEntity row, string item)
        {
            // The id cell's label is the row id as text.
            session.Click(row.Id.ToString());
            var items = Imgui.DescribeMenu().Split('\n');
            // Matching the end of the line lets submenu paths such as "Move/Up" match the menu's
            // text.
            var index = Array.FindIndex(items, i => i.EndsWith(" " + item));
            Assert.True(index >= 0, item + " not in " + Imgui.DescribeMenu());
            session.Run("choose " + index);
            // The frame drawn after the choice is returned so a caller can check what it shows.
            return session.Run("show");
        }

        [Fact]
        public void RowMenuInsertsMovesCopiesAndDuplicatesRows()
        {
            var session = OpenDatabaseTab(out var items);
            session.Click("items");
            var first = items.GetEntity("first");
            var second = items.GetEntity("second");
            first.Set(items.GetField("count"), 5);

            // Trace: insert before first puts first at 1; insert after puts second at 3; second up
            // moves it to 2; first down puts first at 2 and second at 1.
            RowMenu(session, first, "Insert/Before");
            Assert.Equal(3, items.CountEntities);
            Assert.Equal(1, first.Index);
            RowMenu(session, first, "Insert/After");
            Assert.Equal(3, second.Index);
            RowMenu(session, second, "Move/Up");
            Assert.Equal(2, second.Index);
            RowMenu(session, first, "Move/Down");
            Assert.Equal(2, first.Index);
            Assert.Equal(1, second.Index);

            RowMenu(session, first, "Copy");
            // Pasting onto second inserts a copy of first (count 5) right after second.
            RowMenu(session, second, "Paste");
            Assert.Equal(5, items.CountEntities);
            Assert.Equal(5, items.GetEntity(second.Index + 1).Get<int>("count"));
            // The duplicate goes right after the original and keeps count 5, giving 6 rows.
            RowMenu(session, first, "Duplicate");
            Assert.Equal(6, items.CountEntities);
            Assert.Equal(5, items.GetEntity(first.Index + 1).Get<int>("count"));

            RowMenu(session, first, "Move/To index..");
            // With 6 rows the index range is 0-5. The row moves to 0, then swaps with 5.
            session.Set("Index (0-5)", "0");
            session.Click("Move");
            session.Run("show");
            Assert.Equal(0, first.Index);
            RowMenu(session, first, "Move/Swap with..");
            session.Set("Swap with index (0-5)", "5");
            session.Click("Swap");
            session.Run("show");
            Assert.Equal(5, first.Index);

            var hero = new UnityEngine.GameObject("hero");
            // The menu offers the GameObject submenu only for a selection, and its text shows the
            // selection count.
            UnityEditor.Selection.activeGameObject = hero;
            RowMenu(session, first, "Selected GameObjects (1)/Attach BGEntityGo");
            Assert.Equal(first, hero.GetComponent<BGEntityGo>().Entity);
            // Selection and the object outlive the test, so both are cleared.
            UnityEditor.Selection.activeGameObject = null;
            UnityEngine.Object.DestroyImmediate(hero);

            var shown = RowMenu(session, first, "Open in window");
            Assert.Contains("first", shown);
        }

        [Fact]
        public void NestedRowsReverseRelationsAndNavigation()
        {
            var session = OpenDatabaseTab(out var items);
            var parts = new BGFieldNested(items, "parts");
            var weapons = BGRepo.I.GetMeta("weapons");
            var owner = new BGFieldRelationSingle(weapons, "owner", items);
            // A weapon row whose owner is first gives that row a reverse relation cell.
            weapons.NewEntity().Set(owner, items.GetEntity("first"));
            session.Click("Configuration");
            session.Click("Database");
            session.Click("items");

            // Opens the empty nested cell of a row. "≡" then adds a nested row owned by first.
            session.Click("Empty");
            session.Click("≡");
            Assert.Equal(items.GetEntity("first"), parts.OwnerRelation[parts.NestedMeta.GetEntity(0).Index]);
            session.Click("<< Back to items.first");
            Assert.True(session.Has("{1 Selected} parts0"));

            session.Click("{1 Selected} parts0");
            // Four controls before "parts" is a navigation button. Clicking it leaves the nested
            // view, and the control two further returns to it.
            var back = session.Index("parts") - 4;
            session.Run("click " + back);
            Assert.True(session.Has("first") && !session.Has("<< Back to items.first"));
            session.Run("click " + (back + 2));
            Assert.True(session.Has("parts0") && session.Has("<< Back to items.first"));
            session.Click("<< Back to items.first");

            // The reverse relation cell lists the unnamed weapon. Opening it shows weapons with a
            // link back to first.
            session.Click("{1 Selected} Unnamed");
            Assert.True(session.Has("<< Return to items:first") && session.Has("owner"));
            session.Click("<< Return to items:first");

            RowMenu(session, items.GetEntity("second"), "Open in window");
            // In the window for second, a new nested row is owned by second, giving 2 nested rows.
            session.Click("Empty");
            session.Run("show");
            session.Click("≡");
            Assert.Equal(2, parts.NestedMeta.CountEntities);
            Assert.Equal(items.GetEntity("second"), parts.OwnerRelation[1]);
        }

        [Fact]
        public void RowDraggedFromIdCellSetsReferenceField()
        {
            var session = OpenDatabaseTab(out var items);
            session.Click("items");
            // The drag starts from the id cell of second. The drop target is three controls after
            // the "entityReference" label in the inspector.
            session.Run("drag " + session.Index(items.GetEntity("second").Id.ToString()));
            session.Run("inspect InspectorTestReferences");
            session.Run("drop " + (session.Index("entityReference") + 3));
            // The component added by "inspect" is the last one found.
            var target = UnityEngine.Object.FindObjectsOfType<InspectorTests.InspectorTestReferences>().Last();
            Assert.Equal("second", target.entityReference.Entity.Name);
        }

        /// <summary>
        /// Byte and short enums give BGFieldEnumByte and BGFieldEnumShort an enum of matching
        /// underlying type.
        /// </summary>
        public enum ByteKind : byte { Small, Big }

        public enum ShortKind : short { Small, Big }

        /// <summary>a field of every type the runtime has (the calculated ones have their own tests)</summary>
        private static BGMetaEntity TableWithEveryFieldType(BGMetaEntity items)
        {
            var all = new BGMetaRow(BGRepo.I, "all");
            var view = new BGMetaView(BGRepo.I, "view");
            // The view maps items, so view relation fields have a target with rows.
            view.Mappings.Add(items.Id);
            foreach (var type in typeof(BGField).Assembly.GetTypes())
            {
                // Skips abstract types, non-field types, calculated fields and BGFieldEntityName.
                if (type.IsAbstract || !typeof(BGField).IsAssignableFrom(type) || type.Name.StartsWith("BGFieldCalc") || type == typeof(BGFieldEntityName)) continue;
                // Drops the seven-character "BGField" prefix, so BGFieldInt becomes the field name
                // "Int".
                var name = type.Name.Substring(7);
                if (type == typeof(BGFieldEnumByte)) new BGFieldEnumByte(all, name, typeof(ByteKind));
                else if (type == typeof(BGFieldEnumShort)) new BGFieldEnumShort(all, name, typeof(ShortKind));
                else if (type.Name.StartsWith("BGFieldEnum")) Activator.CreateInstance(type, all, name, typeof(UnityEngine.KeyCode));
                else if (type.Name.StartsWith("BGFieldCoded")) Activator.CreateInstance(type, all, name, null);
                else if (type.Name.StartsWith("BGFieldRelation")) Activator.CreateInstance(type, all, name, items);
                else if (type.Name.StartsWith("BGFieldViewRelation")) Activator.CreateInstance(type, all, name, view);
                else if (type.Name.StartsWith("BGFieldManyRelations")) Activator.CreateInstance(type, all, name, new System.Collections.Generic.List<BGMetaEntity> { items });
                else if (type == typeof(BGFieldHashtable)) new BGFieldHashtable(all, name, new BGFieldString(items, "key"), new BGFieldInt(items, "value"));
                else Activator.CreateInstance(type, all, name);
            }
            // One row, so every field has a cell to draw.
            all.NewEntity();
            return all;
        }

        [Fact]
        public void CellsOfEveryFieldTypeAreDrawnAndEdited()
        {
            var session = OpenDatabaseTab(out var items);
            var all = TableWithEveryFieldType(items);
            var edit = new BGMetaRow(BGRepo.I, "edit");
            new BGFieldRelationSingle(edit, "rel", items);
            new BGFieldListInt(edit, "list");
            new BGFieldMetaReference(edit, "table");
            new BGFieldIntNullable(edit, "maybe");
            new BGFieldEnum(edit, "key", typeof(UnityEngine.KeyCode));
            new BGFieldFloat(edit, "weight");
            var many = new BGFieldRelationMultiple(edit, "many", items);
            var row = edit.NewEntity();
            row.Set(edit.GetField("list"), new System.Collections.Generic.List<int> { 1, 2 });
            many[row.Index] = new System.Collections.Generic.List<BGEntity> { items.GetEntity("first") };
            session.Click("Configuration");
            session.Click("Database");
            // A very wide window so that every column is drawn.
            Windows.Top.position = new UnityEngine.Rect(0, 0, 40000, 600);

            session.Click("all");
            // Accepts a header that shows only the first 14 characters of a long field name.
            all.ForEachField(field => Assert.True(session.Has(field.Name) || session.Has(field.Name.Substring(0, 14)), field.Name));
            // each popup editor of the row opens and draws
            var main = Windows.Top;
            // Every button after the row's id cell is treated as a cell. More than 50 shows that
            // the row was drawn.
            var cells = Imgui.Controls.FindAll(c => c.Kind == "Button" && c.Index > session.Index(all.GetEntity(0).Id.ToString())).ConvertAll(c => c.Index);
            Assert.True(cells.Count > 50, cells.Count + " cells");
            foreach (var cell in cells)
            {
                session.Run("click " + cell);
                session.Run("show");
                // Clears any open menu and closes every window above the main one, then reselects
                // "all" for the next cell.
                Imgui.Menu = null;
                while (Windows.Top != main) Windows.Top.Close();
                session.Run("show");
                session.Click("all");
            }

            session.Click("edit");
            // The unset relation cell opens a row picker. Picking first sets "rel".
            session.Click("Not defined");
            session.Run("show");
            session.Click("first");
            session.Run("show");
            Assert.Equal(items.GetEntity("first"), row.Get<BGEntity>("rel"));

            // The list cell shows two values. 2 is set to 7, then the control before "1" removes
            // that element, which leaves [7].
            session.Click("{2 Selected} 1, 2");
            session.Run("show");
            session.Set("2", "7");
            session.Run("click " + (session.Index("1") - 1));
            Assert.Equal(new System.Collections.Generic.List<int> { 7 }, row.Get<System.Collections.Generic.List<int>>("list"));
            session.Run("close");

            // a left click on a related row keeps it
            session.Click("{1 Selected} first");
            session.Run("show");
            session.Click("first");
            Assert.Single(many[row.Index]);
            session.Run("close");

            // The unset table reference opens a table picker. Picking weapons stores that meta.
            session.Click("Not set");
            session.Run("show");
            session.Click("weapons");
            session.Run("show");
            Assert.Equal("weapons", row.Get<BGMetaEntity>("table").Name);

            // After the last "+" is clicked, the first int field, enum popup and float field set
            // the values of maybe, key and weight.
            session.Run("click " + Imgui.Controls.FindLast(c => c.Kind == "Button" && c.Label == "+").Index);
            session.Run("set " + Imgui.Controls.Find(c => c.Kind == "IntField").Index + " 3");
            session.Run("set " + Imgui.Controls.Find(c => c.Kind == "EnumPopup").Index + " Space");
            session.Run("set " + Imgui.Controls.Find(c => c.Kind == "FloatField").Index + " 1.5");
            Assert.Equal(3, row.Get<int?>("maybe"));
            Assert.Equal(UnityEngine.KeyCode.Space, row.Get<Enum>("key"));
            Assert.Equal(1.5f, row.Get<float>("weight"));
        }

        /// <summary>the text of the sprite cell of the row "first"</summary>
        private static string SpriteCell(EditorSession session)
        {
            // The first button after the label "first" is that row's icon cell.
            return Imgui.Controls.First(c => c.Index > session.Index("first") && c.Kind == "Button").Label;
        }

        /// <summary>a sprite cell keeps the sprite it loaded from a sprite atlas until the host reports the atlas (re)imported</summary>
        [Fact]
        public void SpriteAtlasCellReloadsItsSpriteWhenHostReportsAnImport()
        {
            var session = OpenDatabaseTab(out var items);
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Art"));
            // An empty file is enough for LoadAssetAtPath to return the sprite.
            File.WriteAllBytes(Path.Combine(Application.dataPath, "Art", "coin.png"), new byte[0]);
            var coin = AssetDatabase.LoadAssetAtPath<Sprite>("Assets/Art/coin.png");
            var atlas = new SpriteAtlas();
            atlas.Add(new UnityEngine.Object[] { coin });
            // The atlas is named ui and sits under Resources, which the location's "ui" refers to.
            AssetDatabase.CreateAsset(atlas, "Assets/Db/Resources/ui.spriteatlas");
            // The cell shows the location's full path as "ui#coin".
            var location = new BGFieldUnitySprite.SpriteLocation(BGFieldUnitySprite.LocationEnum.SpriteAtlas, "ui", "coin");
            // The stored value goes to row 0, which is "first".
            new BGFieldUnitySprite(items, "icon").SetStoredValue(0, location.FullPath);
            session.Click("items");
            Assert.Equal("ui#coin", SpriteCell(session));
            coin.name = "gem"; // renamed in the atlas: a fresh load finds no "coin"
            session.Run("show");
            // Without an import report, the cell keeps showing its loaded sprite despite the
            // rename.
            Assert.Equal("ui#coin", SpriteCell(session));
            // After the reported import, the cell reloads, finds no "coin" and shows an empty
            // label.
            session.Run("import Assets/Db/Resources/ui.spriteatlas");
            Assert.Equal("", SpriteCell(session));
        }
    }
}
