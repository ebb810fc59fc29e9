using System;
using System.IO;
using BansheeGz.BGDatabase;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    public class DatabaseTabTests
    {
        private static string AllTypes(BGMetaEntity items)
        {
            var all = new BGMetaRow(BGRepo.I, "all");
            var log = "";
            foreach (var type in typeof(BGField).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(BGField).IsAssignableFrom(type) || type.Name.StartsWith("BGFieldCalc")) continue;
                try
                {
                    var name = "f" + type.Name.Substring(7);
                    if (type.Name.StartsWith("BGFieldEnum")) Activator.CreateInstance(type, all, name, typeof(UnityEngine.KeyCode));
                    else if (type.Name.StartsWith("BGFieldRelation")) Activator.CreateInstance(type, all, name, items);
                    else if (type.Name.StartsWith("BGFieldManyRelations")) Activator.CreateInstance(type, all, name, new System.Collections.Generic.List<BGMetaEntity> { items });
                    else if (type == typeof(BGFieldHashtable)) new BGFieldHashtable(all, name, new BGFieldString(items, "k"), new BGFieldInt(items, "v"));
                    else if (type.GetConstructor(new[] { typeof(BGMetaEntity), typeof(string) }) != null) Activator.CreateInstance(type, all, name);
                    else log += "skipped " + type.Name + "\n";
                }
                catch (Exception e)
                {
                    log += "failed " + type.Name + " " + e.InnerException?.Message + "\n";
                }
            }
            all.NewEntity();
            return log;
        }

        /// <summary>a fresh database with the tables items (rows first, second) and weapons, shown on the Database tab</summary>
        private static EditorSession OpenDatabaseTab(out BGMetaEntity items)
        {
            var session = new EditorSession();
            // the landing page keeps its wizard page (static, as in Unity) from an earlier test
            session.Run("menu Window/BGDatabase");
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            items = new BGMetaRow(BGRepo.I, "items");
            new BGFieldInt(items, "count");
            items.NewEntity().Name = "first";
            items.NewEntity().Name = "second";
            new BGMetaRow(BGRepo.I, "weapons");
            session.Click("Configuration");
            session.Click("Database");
            return session;
        }

        private static bool Shows(string text)
        {
            return Imgui.Controls.Exists(c => c.Label != null && c.Label.Trim() == text);
        }

        [Fact]
        public void TableListPicksTablesHidesThemAndShowsFolders()
        {
            var session = OpenDatabaseTab(out _);
            session.Run("click " + (session.Index("Tables") + 1));
            session.Run("choose 0");
            session.Click("New view");
            session.Run("click " + (session.Index("items") + 1));
            session.Run("close");
            Assert.False(Shows("items"));
            session.Click("weapons");
            Assert.True(session.Has("Rows"));

            session.Run("click " + (session.Index("Tables") + 1));
            session.Run("choose 0");
            session.Click("Tree");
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
            session.Run("choose 3");
            Assert.True(Shows("Tables"));
        }

        [Fact]
        public void RowsAreAddedInBatchesAndDeleted()
        {
            var session = OpenDatabaseTab(out var items);
            session.Click("items");
            session.Click("≡");
            Assert.Equal(3, items.CountEntities);

            session.Click("≡", 1);
            session.Run("choose 0");
            session.Set("Count", "2");
            session.Set("Position (0-3)", "0");
            session.Click("Add");
            session.Run("show");
            Assert.Equal(5, items.CountEntities);
            Assert.Equal("first", items.GetEntity(2).Name);

            session.Run("click " + (session.Index("first") + 2));
            Assert.Equal(4, items.CountEntities);
            Assert.Null(items.GetEntity("first"));

            session.Click("≡", 1);
            session.Run("choose 1");
            session.Set("To (0-3)", "2");
            session.Click("Delete");
            Assert.Equal(1, items.CountEntities);
        }

        /// <summary>opens the menu of the row's id cell and chooses the item, returns what the next frame shows</summary>
        private static string RowMenu(EditorSession session, BGEntity row, string item)
        {
            session.Click(row.Id.ToString());
            var items = Imgui.DescribeMenu().Split('\n');
            var index = Array.FindIndex(items, i => i.EndsWith(" " + item));
            Assert.True(index >= 0, item + " not in " + Imgui.DescribeMenu());
            session.Run("choose " + index);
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
            RowMenu(session, second, "Paste");
            Assert.Equal(5, items.CountEntities);
            Assert.Equal(5, items.GetEntity(second.Index + 1).Get<int>("count"));
            RowMenu(session, first, "Duplicate");
            Assert.Equal(6, items.CountEntities);
            Assert.Equal(5, items.GetEntity(first.Index + 1).Get<int>("count"));

            RowMenu(session, first, "Move/To index..");
            session.Set("Index (0-5)", "0");
            session.Click("Move");
            session.Run("show");
            Assert.Equal(0, first.Index);
            RowMenu(session, first, "Move/Swap with..");
            session.Set("Swap with index (0-5)", "5");
            session.Click("Swap");
            session.Run("show");
            Assert.Equal(5, first.Index);

            UnityEditor.Selection.activeGameObject = new UnityEngine.GameObject("hero");
            RowMenu(session, first, "Selected GameObjects (1)/Attach BGEntityGo");
            Assert.Equal(first, UnityEditor.Selection.activeGameObject.GetComponent<BGEntityGo>().Entity);
            UnityEditor.Selection.activeGameObject = null;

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
            weapons.NewEntity().Set(owner, items.GetEntity("first"));
            session.Click("Configuration");
            session.Click("Database");
            session.Click("items");

            session.Click("Empty");
            session.Click("≡");
            Assert.Equal(items.GetEntity("first"), parts.OwnerRelation[parts.NestedMeta.GetEntity(0).Index]);
            session.Click("<< Back to items.first");
            Assert.True(session.Has("{1 Selected} parts0"));

            session.Click("{1 Selected} parts0");
            var back = session.Index("parts") - 4;
            session.Run("click " + back);
            Assert.True(session.Has("first") && !session.Has("<< Back to items.first"));
            session.Run("click " + (back + 2));
            Assert.True(session.Has("parts0") && session.Has("<< Back to items.first"));
            session.Click("<< Back to items.first");

            session.Click("{1 Selected} Unnamed");
            Assert.True(session.Has("<< Return to items:first") && session.Has("owner"));
            session.Click("<< Return to items:first");

            RowMenu(session, items.GetEntity("second"), "Open in window");
            session.Click("Empty");
            session.Run("show");
            session.Click("≡");
            Assert.Equal(2, parts.NestedMeta.CountEntities);
            Assert.Equal(items.GetEntity("second"), parts.OwnerRelation[1]);
        }

        [Fact]
        public void Explore()
        {
            if (!File.Exists("/tmp/j9.cmds")) return;
            File.WriteAllText("/tmp/j9.settings", "" + BansheeGz.BGDatabase.Editor.BGSettingsEditor.Model.MetaListViewModelActiveModel?.ViewMode);
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            var meta = new BGMetaRow(BGRepo.I, "items");
            new BGFieldInt(meta, "count");
            new BGFieldString(meta, "text");
            new BGFieldNested(meta, "parts");
            meta.NewEntity().Name = "first";
            meta.NewEntity().Name = "second";
            var weapons = new BGMetaRow(BGRepo.I, "weapons");
            var owner = new BGFieldRelationSingle(weapons, "owner", meta);
            weapons.NewEntity().Set(owner, meta.GetEntity("first"));
            var log = "";
            if (File.Exists("/tmp/j9.setup")) log += AllTypes(meta);
            if (File.Exists("/tmp/j9.edit"))
            {
                var edit = new BGMetaRow(BGRepo.I, "edit");
                new BGFieldRelationSingle(edit, "rel", meta);
                new BGFieldListInt(edit, "list");
                new BGFieldMetaReference(edit, "table");
                new BGFieldIntNullable(edit, "maybe");
                new BGFieldEnum(edit, "key", typeof(UnityEngine.KeyCode));
                edit.NewEntity().Set(edit.GetField("list"), new System.Collections.Generic.List<int> { 1, 2 });
            }
            foreach (var line in File.ReadAllLines("/tmp/j9.cmds"))
            {
                log += "\n>>> " + line + "\n";
                try
                {
                    var parts = line.Split(new[] { ' ' }, 3);
                    if (parts[0] == "L") log += session.Click(line.Substring(2));
                    else if (parts[0] == "S") log += session.Set(parts[1], parts[2]);
                    else if (parts[0] == "C") BGRepo.I.GetMeta("items").ForEachEntity(e => log += e.Name + " | " + e.Get<int>("count") + " | " + e.Get<string>("text") + "\n");
                    else if (parts[0] == "K")
                    {
                        var host = new System.Text.StringBuilder();
                        var main = Windows.Top;
                        var label = Imgui.Controls[int.Parse(parts[1])].ToString();
                        try
                        {
                            var output = session.Run("click " + parts[1]);
                            if (Windows.Top != main) output = session.Run("show");
                            log += "CLICK " + label + " -> " + (Windows.Top != main ? Windows.Top?.GetType().Name + " " + output : "") + (Imgui.Menu != null ? "menu: " + Imgui.DescribeMenu() : "") + "\n";
                        }
                        catch (Exception e)
                        {
                            log += "CLICK " + label + " ERROR " + Imgui.Error + "\n" + e.Message + "\n";
                        }
                        Imgui.Menu = null;
                        while (Windows.Top != main && Windows.Top != null) Windows.Top.Close();
                        session.Run("show");
                    }
                    else if (parts[0] == "W") Windows.Top.position = new UnityEngine.Rect(0, 0, int.Parse(parts[1]), 600);
                    else if (parts[0] == "R") log += string.Join("\n", Imgui.Controls.ConvertAll(c => c.Index + " " + c.Kind + " " + c.Label + " " + c.Rect));
                    else log += session.Run(line);
                }
                catch (Exception e)
                {
                    log += "ERROR " + e + "\n" + Imgui.Error;
                    break;
                }
            }
            File.WriteAllText("/tmp/j9.out", log);
        }
    }
}
