/*
 * Drives the Configuration tab through an EditorSession that clicks and sets immediate-mode
 * controls, found by label or by offset from a labelled control, and then checks the database
 * structure through BGRepo.I. Each test starts from OpenConfiguration with a new database, builds
 * tables and fields with AddTable and AddField, and works menus through Choose, FieldMenu and
 * Tool. The offsets depend on the order in which the pane draws its controls. A "show" run draws a
 * frame after a popup opens or the structure changes, so that the next lookup sees the new
 * controls. User tools and menu items report back through static Ran fields, and some settings
 * land in BGSettingsEditor.Model rather than in the meta.
 */
using System;
using System.Linq;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    /// <summary>The Configuration tab: tables, fields, keys, indexes, views and table tools</summary>
    public class ConfigurationTabTests
    {
        /// <summary>a user's class whose fields the extraction wizard turns into table fields</summary>
        public class Monster
        {
            /// <summary>
            /// Both members are strings, so the extraction test expects two BGFieldString fields
            /// named title and kind.
            /// </summary>
            public string title;
            public string kind;
        }

        /// <summary>a user's tools and menu items; they show only for the table "Tooled" and its field "tooled"</summary>
        public class UserToolProvider : BGMetaCustomToolProvider
        {
            /// <summary>
            /// Returns a single UserTool for the table named "Tooled" and null for any other table,
            /// so "Export rows" appears only in that table's Tools menu.
            /// </summary>
            public override BGMetaCustomTool[] GetTools(BGMetaEntity meta)
            {
                return meta.Name == "Tooled" ? new BGMetaCustomTool[] { new UserTool(meta) } : null;
            }
        }

        /// <summary>
        /// Running the tool stores its table in the static Ran, so a test can check which meta the
        /// Tools menu handed over.
        /// </summary>
        public class UserTool : BGMetaCustomTool
        {
            /// <summary>
            /// Static, so the value outlives one test run; the test reads it right after choosing
            /// the tool.
            /// </summary>
            public static BGMetaEntity Ran;

            public UserTool(BGMetaEntity meta) : base(meta)
            {
            }

            /// <summary>
            /// The menu text that the test passes to Tool to find this item.
            /// </summary>
            public override string Name => "Export rows";

            public override void Run()
            {
                Ran = Meta;
            }
        }

        /// <summary>
        /// Implements both the table menu and the field menu. Ran is typed object so it can hold
        /// either the BGMetaEntity or the BGField of the last run.
        /// </summary>
        public class UserMenuItem : BGMenuItemMeta, BGMenuItemField
        {
            public static object Ran;

            public string GetMenuName(BGMetaEntity meta) => "Mark table";
            public bool IsOn(BGMetaEntity meta) => false;
            public bool IsDisabled(BGMetaEntity meta) => false;
            /// <summary>
            /// Limits the table menu item "Mark table" to the table named "Tooled".
            /// </summary>
            public bool IsSupported(BGMetaEntity meta) => meta.Name == "Tooled";
            public void Run(BGMetaEntity meta) => Ran = meta;

            public string GetMenuName(BGField field) => "Mark field";
            public bool IsOn(BGField field) => false;
            public bool IsDisabled(BGField field) => false;
            /// <summary>
            /// Limits the field menu item "Mark field" to the field named "tooled".
            /// </summary>
            public bool IsSupported(BGField field) => field.Name == "tooled";
            public void Run(BGField field) => Ran = field;
        }

        /// <summary>a user's string formatter for int values</summary>
        public class CountFormatter : BGStringFormatter<int>
        {
            /// <summary>
            /// Prefixes the value with "#", so 5 is shown as "#5". The test only checks that this
            /// class's full name is stored on the field.
            /// </summary>
            public string ToString(int value) => "#" + value;
        }

        /// <summary>
        /// A new EditorSession with a new database, switched to the Configuration tab, so BGRepo.I
        /// starts with no user tables.
        /// </summary>
        private static EditorSession OpenConfiguration()
        {
            var session = new EditorSession();
            session.OpenWithNewDatabase();
            session.Click("Configuration");
            return session;
        }

        /// <summary>"+" over the tables tree, then name and type in the popup</summary>
        private static void AddTable(EditorSession session, string name, string type = "row")
        {
            // The "+" button is the control just before the "Tables" label. The first "show" draws
            // the popup so that its Name and Type controls exist.
            session.Run("click " + (session.Index("Tables") - 1));
            session.Run("show");
            session.Set("Name", name);
            session.Set("Type", type);
            session.Click("Ok");
            // Redraws the pane with the new table selected, so a following AddField works on that
            // table.
            session.Run("show");
        }

        /// <summary>"+" over the fields table, then name and type in the new-field window</summary>
        private static void AddField(EditorSession session, string name, string type, Action settings = null)
        {
            // the pane keeps the sub-tab chosen last (for any table): back to the fields
            session.Run("click " + Imgui.Controls.First(c => c.Label != null && c.Label.StartsWith("Fields (")).Index);
            // The add button sits one control before the "Id" header that Index finds with the
            // argument 1.
            session.Run("click " + (session.Index("Id", 1) - 1));
            session.Run("show");
            session.Set("Name", name);
            // The field type is picked by its label in the new-field window.
            session.Click(type);
            // Runs while the window is still open and before "Create and close", so type-specific
            // choices such as a relation target become part of the new field.
            settings?.Invoke();
            session.Click("Create and close");
            session.Run("show");
        }

        /// <summary>chooses the item of the shown context menu with this text</summary>
        private static void Choose(EditorSession session, string item)
        {
            // Each line of the shown menu has a prefix up to the first space, followed by the item
            // text. The position of the matching line is the index passed to "choose".
            var lines = Imgui.DescribeMenu().Split('\n');
            var index = Array.FindIndex(lines, line => line.Substring(line.IndexOf(' ') + 1) == item);
            // On failure, the message lists every menu line so a changed item text can be spotted.
            Assert.True(index >= 0, "no menu item [" + item + "] in: " + string.Join(", ", lines));
            session.Run("choose " + index);
        }

        /// <summary>a field's row begins with its id button (with the field menu), three controls before its name</summary>
        private static void FieldMenu(EditorSession session, string field, string item)
        {
            // Three controls before the field's name is its id button, which opens the field menu.
            session.Run("click " + (session.Index(field) - 3));
            Choose(session, item);
        }

        /// <summary>
        /// Joins the field names in field order. A new row table starts with its built-in "name"
        /// field, so after adding a and b the result is "name,a,b".
        /// </summary>
        private static string FieldNames(BGMetaEntity meta)
        {
            var names = new string[meta.CountFields];
            for (var i = 0; i < names.Length; i++) names[i] = meta.GetField(i).Name;
            return string.Join(",", names);
        }

        [Fact]
        public void TablesAndFieldsAreCreatedRenamedAndDeleted()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "count", "int");
            AddField(session, "title", "string");
            AddField(session, "parts", "nested");
            // Fields added through the window are read back from the runtime meta to check the
            // type each type label created.
            var items = BGRepo.I.GetMeta("Items");
            Assert.IsType<BGMetaRow>(items);
            Assert.IsType<BGFieldInt>(items.GetField("count"));
            Assert.IsType<BGFieldString>(items.GetField("title"));
            // A nested field creates its own nested table, named after the field, that is
            // reachable through GetMeta.
            Assert.IsType<BGMetaNested>(BGRepo.I.GetMeta("parts"));

            // Setting the control labelled "Name" renames the selected table. Setting the control
            // labelled with a field name renames that field, while the same meta object keeps its
            // identity.
            session.Set("Name", "Things");
            session.Set("count", "amount");
            Assert.Equal("Things", items.Name);
            Assert.True(items.HasField("amount"));

            // the delete button ends the field's row, just before the next field's id button
            session.Run("click " + (session.Index("title") - 4));
            // Four controls before "title" is the delete button of the field just above it, the
            // renamed "amount".
            Assert.False(items.HasField("amount"));

            // The "View" type creates a view, which BGRepo.I.GetView finds.
            AddTable(session, "Goods", "View");
            Assert.NotNull(BGRepo.I.GetView("Goods"));
            session.Click("Things");
            // With "Things" selected, the control right after the "Tables" label deletes it.
            session.Run("click " + (session.Index("Tables") + 1));
            Assert.Null(BGRepo.I.GetMeta("Things"));
        }

        [Fact]
        public void TableInfoSetsCommentFlagsAndCellRenderer()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            session.Click("Info");
            // The comment box is the control right after the "Comment" label.
            session.Run("set " + (session.Index("Comment") + 1) + " shop items");
            session.Set("Model Type", "My.Item");
            session.Click("User Readonly");
            session.Click("Unique Name");
            session.Click("Singleton");
            session.Click("Empty Name");
            session.Set("Custom Cell Renderer", "My.Renderer");
            var items = BGRepo.I.GetMeta("Items");
            Assert.Equal("shop items", items.Comment);
            Assert.Equal("My.Item", items.ControllerType);
            Assert.True(items.UserDefinedReadonly && items.UniqueName && items.Singleton && items.EmptyName);
            // The cell renderer is kept in the editor settings model under the table id, not on
            // the meta.
            Assert.Equal("My.Renderer", BGSettingsEditor.Model.GetCustomCellRenderer(items.Id));
            session.Click("Select");
            // "Select" opens a menu of renderer types. No renderer types are found here, so the
            // menu shows that message.
            Assert.Contains("No renderers found", Imgui.DescribeMenu());
        }

        [Fact]
        public void NewFieldTakesItsTypeSettings()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "link", "relationSingle", () =>
            {
                // The relation target picker is opened from its "Deleted" label and Items is
                // chosen, so the field points at its own table.
                session.Click("Deleted");
                session.Run("show");
                session.Click("Items");
                session.Run("show");
            });
            // The enum type is given by its full type name.
            AddField(session, "key", "enum", () => session.Set("Enum type", "UnityEngine.KeyCode"));
            // The prefab field is created with the Addressables asset loader instead of the
            // default.
            AddField(session, "model", "prefab", () => session.Set("Loader", "Addressables"));
            var items = BGRepo.I.GetMeta("Items");
            Assert.Same(items, ((BGFieldRelationSingle) items.GetField("link")).To);
            Assert.Equal(typeof(UnityEngine.KeyCode), ((BGFieldEnum) items.GetField("key")).EnumType);
            Assert.IsType<BGAssetLoaderAddressables>(((BGFieldUnityPrefab) items.GetField("model")).AssetLoader);
        }

        /// <summary>
        /// Traces the order: name,a,b; b moved up gives name,b,a; moved down gives name,a,b; moved
        /// to 0 gives b,name,a; then swapped with 2 gives a,name,b.
        /// </summary>
        [Fact]
        public void FieldMenuMovesAndSwapsFields()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "a", "int");
            AddField(session, "b", "int");
            var items = BGRepo.I.GetMeta("Items");
            FieldMenu(session, "b", "Move up");
            Assert.Equal("name,b,a", FieldNames(items));
            FieldMenu(session, "b", "Move down");
            Assert.Equal("name,a,b", FieldNames(items));
            FieldMenu(session, "b", "Move to index...");
            session.Run("show");
            // The table has three fields, so the valid range shown in the label is 0 to 2.
            session.Set("New index (0 to 2)", "0");
            session.Click("Move");
            Assert.Equal("b,name,a", FieldNames(items));
            // Redraws the pane so that FieldMenu's offset from "b" refers to the new field order.
            session.Run("show");
            FieldMenu(session, "b", "Swap with index...");
            session.Run("show");
            session.Set("Other index (0 to 2)", "2");
            session.Click("Swap");
            Assert.Equal("a,name,b", FieldNames(items));
        }

        [Fact]
        public void FieldColumnsSetFlagsDefaultCommentAndSettings()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "title", "string");
            AddField(session, "kind", "enum", () => session.Set("Enum type", "UnityEngine.KeyCode"));
            var items = BGRepo.I.GetMeta("Items");
            var title = items.GetField("title");
            // the row after the name: system, readonly, required, is name, type, comment, default value, addon, settings
            var name = session.Index("title");
            // Offsets follow the column order named above: +2 readonly, +3 required and +4 "is
            // name".
            session.Run("click " + (name + 2));
            session.Run("click " + (name + 3));
            session.Run("click " + (name + 4));
            // +7 is the default value box.
            session.Run("set " + (name + 7) + " untitled");
            // +6 opens the comment window, whose text box is control 0 once it is drawn.
            session.Run("click " + (name + 6));
            session.Run("show");
            session.Run("set 0 the title");
            session.Run("close");
            Assert.True(title.UserDefinedReadonly && title.Required);
            // "Is name" is stored in the settings model as the table's name field id.
            Assert.Equal(title.Id, BGSettingsEditor.Model.GetNameFieldId(items.Id));
            Assert.Equal("untitled", title.DefaultValue);
            Assert.Equal("the title", title.Comment);

            // +9 is the settings button of the "kind" field, which opens that field's settings
            // window.
            session.Run("click " + (session.Index("kind") + 9));
            session.Run("show");
            session.Set("Enum type", "UnityEngine.TextAnchor");
            // The new enum type takes effect only after "Apply".
            session.Click("Apply");
            Assert.Equal(typeof(UnityEngine.TextAnchor), ((BGFieldEnum) items.GetField("kind")).EnumType);
        }

        /// <summary>in the change-type window: pick the new type, then change</summary>
        private static void ChangeTypeTo(EditorSession session, string type)
        {
            // Each step draws a frame first, so the next control exists: "Choose" opens the type
            // list, the type is picked, and the control right after the type label starts the
            // change.
            session.Run("show");
            session.Click("Choose");
            session.Run("show");
            session.Click(type);
            session.Run("show");
            session.Run("click " + (session.Index(type) + 1));
            session.Run("show");
        }

        [Fact]
        public void FieldTypeIsChangedForOneOrSelectedFields()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "a", "int");
            AddField(session, "b", "int");
            AddField(session, "c", "int");
            var items = BGRepo.I.GetMeta("Items");
            // Changes a single field through its own field menu.
            FieldMenu(session, "a", "Change field type");
            ChangeTypeTo(session, "float");
            Assert.IsType<BGFieldFloat>(items.GetField("a"));

            // the selection cell is two controls before the name; the tools button is the third after the count of selected
            session.Run("click " + (session.Index("b") - 2));
            session.Run("click " + (session.Index("c") - 2));
            // Opens the tools menu for the selected fields.
            session.Run("click " + (session.Index("Selected") + 4));
            Choose(session, "Change type of selected fields");
            ChangeTypeTo(session, "string");
            Assert.IsType<BGFieldString>(items.GetField("b"));
            Assert.IsType<BGFieldString>(items.GetField("c"));
        }

        [Fact]
        public void FieldMenuSetsButtonTextProviderAndStringFormatter()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "count", "int");
            AddField(session, "link", "relationSingle", () =>
            {
                session.Click("Deleted");
                session.Run("show");
                session.Click("Items");
                session.Run("show");
            });
            var items = BGRepo.I.GetMeta("Items");

            // The item text shows the current formatter in brackets, here none.
            FieldMenu(session, "count", "String formatter [[none]]");
            session.Run("show");
            // The formatter is given by its full type name and stored on the field as text.
            session.Set("Formatter", typeof(CountFormatter).FullName);
            Assert.Equal(typeof(CountFormatter).FullName, items.GetField("count").CustomStringFormatterTypeAsString);
            // Closes the formatter window and redraws before the next field menu.
            session.Run("close");
            session.Run("show");

            // This menu item shows that no custom provider is set yet.
            FieldMenu(session, "link", "Cell button text (default)");
            session.Run("show");
            session.Click("Enabled");
            // The provider is picked by its built-in label. The stored value is the class's full
            // name.
            session.Set("Provider", "[Built-in] NestedWithRelation");
            // The cell button text settings are kept in the editor settings model, keyed by field
            // id.
            var config = BGSettingsEditor.Model.Id2FieldConfig[items.GetField("link").Id];
            Assert.Equal(typeof(BGButtonTextProviderNestedWithRelation).FullName, config.BTProviderClass);
            session.Set("Mode", "Graph");
            Assert.Equal(BGFieldConfigModel.BTModeEnum.Graph, config.BTMode);
        }

        [Fact]
        public void KeysIndexesAndRelationsInOfATable()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "count", "int");
            AddField(session, "parent", "relationSingle", () =>
            {
                session.Click("Deleted");
                session.Run("show");
                session.Click("Items");
                session.Run("show");
            });
            var items = BGRepo.I.GetMeta("Items");

            // the add button of the keys and indexes lists stands before their "ID" header
            session.Click("Keys (0)");
            // The add-key button is one control before the keys list's "ID" header.
            session.Run("click " + (session.Index("ID") - 1));
            session.Run("show");
            // The key name control is reached by its label "newKey".
            session.Set("newKey", "byCount");
            session.Click("Unique");
            // Opens the field picker for the key from the control before the "Field" header. The
            // key gets count as its field.
            session.Run("click " + (session.Index("Field") - 1));
            session.Run("show");
            session.Click("count");
            session.Run("show");
            session.Click("Save");
            var key = items.GetKey("byCount");
            Assert.True(key.IsUnique);
            Assert.Equal("count", key.FindFields()[0].Name);
            session.Run("show");
            // The control after the key's "Unique: True" summary opens its editor, where clicking
            // "Unique" turns uniqueness off before saving.
            session.Run("click " + (session.Index("Unique: True") + 1));
            session.Run("show");
            session.Click("Unique");
            session.Click("Save");
            Assert.False(key.IsUnique);
            session.Run("show");
            // Two controls after the summary is the delete button, which leaves the table with no
            // keys.
            session.Run("click " + (session.Index("Unique: False") + 2));
            Assert.Equal(0, items.CountKeys);

            session.Click("Indexes (0)");
            session.Run("click " + (session.Index("ID") - 1));
            session.Run("show");
            session.Set("Name", "countIndex");
            // As with relations, the index's field picker opens from its "Deleted" label.
            session.Click("Deleted");
            session.Run("show");
            session.Click("count");
            session.Run("show");
            session.Click("Create");
            Assert.Equal("count", items.GetIndex("countIndex").Field.Name);

            session.Run("show");
            // The self-relation "parent" makes Items a target of one relation, shown as many to
            // one.
            session.Click("Relations In (1)");
            Assert.True(session.Has("parent") && session.Has("many to one"));
        }

        [Fact]
        public void ViewHasFieldsMappingsCommentAndRelationsIn()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddField(session, "count", "int");
            AddTable(session, "Goods", "View");
            AddField(session, "count", "int");
            var goods = BGRepo.I.GetView("Goods");
            // A field added while the view is selected goes to the view's delegate meta.
            Assert.IsType<BGFieldInt>(goods.DelegateMeta.GetField("count"));

            session.Click("Views (0)");
            // The control after the Items entry (the one Index finds with the argument 1) adds
            // Items to the view's mappings.
            session.Run("click " + (session.Index("Items", 1) + 1));
            Assert.Contains(BGRepo.I.GetMeta("Items"), goods.Metas);
            session.Click("Comments");
            // The comment box of a view is the control after "Comment:".
            session.Run("set " + (session.Index("Comment:") + 1) + " all goods");
            Assert.Equal("all goods", goods.Comment);

            session.Click("Items");
            // A view relation field on Items targets Goods, which gives the view one incoming
            // relation.
            AddField(session, "good", "viewRelationSingle", () =>
            {
                session.Click("Deleted");
                session.Run("show");
                session.Click("Goods");
                session.Run("show");
            });
            session.Click("Goods");
            session.Click("Relations in (1)");
            Assert.True(session.Has("good"));
        }

        /// <summary>the table tools menu next to the table name; a tool that changes the structure has the pane rebuilt
        /// on its next repaint (a static request), so such tests end with a frame</summary>
        private static void Tool(EditorSession session, string tool)
        {
            // Opens the Tools menu of the selected table.
            session.Click("Tools");
            Choose(session, tool);
            session.Run("show");
        }

        /// <summary>
        /// Table names in repository order, joined by commas.
        /// </summary>
        private static string TableNames()
        {
            var names = new string[BGRepo.I.CountMeta];
            for (var i = 0; i < names.Length; i++) names[i] = BGRepo.I.GetMeta(i).Name;
            return string.Join(",", names);
        }

        [Fact]
        public void TablesAreReorderedAndMoved()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddTable(session, "Goods");
            // in the reorder popup a row is: index, name, up, down (a label with a button over it), select
            Tool(session, "Reorder");
            // Per the row layout above, +3 is the down button of Items. Items,Goods becomes
            // Goods,Items while the popup is still open.
            session.Run("click " + (session.Index("Items") + 3));
            Assert.Equal("Goods,Items", TableNames());
            session.Run("close");
            session.Run("show");
            // The tool moves Goods, the table selected when it was added last: Goods,Items becomes
            // Items,Goods, and "Move up" reverses this.
            Tool(session, "Move down");
            Assert.Equal("Items,Goods", TableNames());
            Tool(session, "Move up");
            Assert.Equal("Goods,Items", TableNames());
            // The frame that lets the requested rebuild run before the test ends.
            session.Run("show");
        }

        [Fact]
        public void TableIsDuplicatedAndItsRowNamesCleared()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            var items = BGRepo.I.GetMeta("Items");
            // Rows are added and named through the runtime API. The table tool copies them.
            items.NewEntity().Name = "sword";
            items.NewEntity().Name = "shield";

            Tool(session, "Duplicate");
            session.Set("Name", "Copies");
            // "Yes" is clicked before "Duplicate". The copy then holds both rows in their order,
            // with "shield" at index 1.
            session.Click("Yes");
            session.Click("Duplicate");
            var copies = BGRepo.I.GetMeta("Copies");
            Assert.Equal(2, copies.CountEntities);
            Assert.Equal("shield", copies.GetEntity(1).Name);

            session.Run("show");
            session.Click("Items");
            // Clearing row names sets every row's name to null without removing the rows.
            Tool(session, "Clear row names");
            Assert.Null(items.GetEntity(0).Name);
            Assert.Null(items.GetEntity(1).Name);
            session.Run("show");
        }

        [Fact]
        public void RowTableIsConvertedToNestedAndBack()
        {
            var session = OpenConfiguration();
            AddTable(session, "Items");
            AddTable(session, "Parts");
            AddField(session, "owner", "relationSingle", () =>
            {
                session.Click("Deleted");
                session.Run("show");
                session.Click("Items");
                session.Run("show");
            });
            var item = BGRepo.I.GetMeta("Items").NewEntity();
            var part = BGRepo.I.GetMeta("Parts").NewEntity();
            ((BGFieldRelationSingle) part.Meta.GetField("owner"))[part.Index] = item;

            // Works on Parts, the table selected after it was added. The nested field name becomes
            // a new BGFieldNested on Items.
            Tool(session, "Convert to nested table");
            session.Set("Nested field name", "parts");
            session.Click("Convert to nested table");
            var parts = BGRepo.I.GetMeta("Parts");
            Assert.IsType<BGMetaNested>(parts);
            Assert.IsType<BGFieldNested>(BGRepo.I.GetMeta("Items").GetField("parts"));
            // The single part row survives the conversion.
            Assert.Equal(1, parts.CountEntities);

            session.Run("show");
            session.Click("Parts");
            Tool(session, "Convert to row table");
            // Converting back leaves a row table that still holds its row.
            session.Click("Convert to row table");
            Assert.IsType<BGMetaRow>(BGRepo.I.GetMeta("Parts"));
            Assert.Equal(1, BGRepo.I.GetMeta("Parts").CountEntities);
            session.Run("show");
        }

        [Fact]
        public void FieldsAreExtractedFromAClass()
        {
            var session = OpenConfiguration();
            AddTable(session, "Monsters");
            Tool(session, "Extract fields");
            // The wizard's controls carry language keys as labels. The class is named by its full
            // type name.
            session.Set("Language.Extract.Class", typeof(Monster).FullName);
            session.Click("Common.Extract");
            session.Click("Language.Extract.CreateFields");
            var monsters = BGRepo.I.GetMeta("Monsters");
            Assert.IsType<BGFieldString>(monsters.GetField("title"));
            Assert.IsType<BGFieldString>(monsters.GetField("kind"));
        }

        [Fact]
        public void NestedRowsAreSortedAndUserToolsAndMenuItemsRun()
        {
            var session = OpenConfiguration();
            AddTable(session, "Tooled");
            AddField(session, "tooled", "int");
            AddField(session, "parts", "nested");
            var tooled = BGRepo.I.GetMeta("Tooled");
            var first = tooled.NewEntity();
            var second = tooled.NewEntity();
            var parts = (BGMetaNested) BGRepo.I.GetMeta("parts");
            // late is created first (index 0) under the second row, early under the first. Sorting
            // by the owner relation puts early at 0 and late at 1.
            var late = parts.NewEntity(second);
            var early = parts.NewEntity(first);

            // The user tool appears in the Tools menu only because the table is named "Tooled".
            Tool(session, "Export rows");
            Assert.Same(tooled, UserTool.Ran);
            Tool(session, "Mark table");
            Assert.Same(tooled, UserMenuItem.Ran);
            // The field menu item is offered for the field "tooled", and Ran receives that
            // BGField.
            FieldMenu(session, "tooled", "Mark field");
            Assert.Same(tooled.GetField("tooled"), UserMenuItem.Ran);

            session.Run("show");
            // Selects the nested table "parts" so the sort tool works on it.
            session.Click("parts");
            Tool(session, "Sort by relation");
            Assert.Equal(0, early.Index);
            Assert.Equal(1, late.Index);
        }
    }
}
