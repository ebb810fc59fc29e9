/*
 * Checks list and hashtable fields. List values are written, changed in place and written back,
 * copied with a duplicated row, and saved and loaded. Hashtable fields are built from a key field
 * and a value field, and these decide which types their entries may hold.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;
using static BGDatabase.Tests.Fields.FieldTestUtil;

namespace BGDatabase.Tests.Fields
{
    public class ListFieldTests
    {
        [Fact]
        public void ListsChangedInPlaceAreReportedCopiedApartSavedAndLoaded()
        {
            var repo = new BGRepo();
            repo.Events.On = true;
            var meta = new BGMetaRow(repo, "Lists");
            var texts = new BGFieldListString(meta, "texts");
            var vectors = new BGFieldListVector2(meta, "vectors");
            var colors = new BGFieldListColorAdvanced(meta, "colors") { HideAlpha = true };
            var row = meta.NewEntity();
            // A new row holds no list at all, not an empty one.
            Assert.Null(texts[row.Index]);

            var changes = 0;
            texts.ValueChanged += (sender, args) => changes++;
            texts[row.Index] = new List<string> { "a|b", "", "c\\d" };
            var list = texts[row.Index];
            list.Add("e");
            // Writing the list back after Add counts as a second change, on top of the first
            // write.
            texts[row.Index] = list;
            Assert.Equal(2, changes);
            vectors[row.Index] = new List<Vector2> { new Vector2(1, 2), new Vector2(-0.5f, 3) };
            colors[row.Index] = new List<Color>();

            // The duplicate must own its own list, so clearing it leaves the original's four
            // items.
            var copy = row.Duplicate();
            Assert.NotSame(texts[row.Index], texts[copy.Index]);
            texts[copy.Index].Clear();
            Assert.Equal(4, texts[row.Index].Count);

            var loaded = SaveAndLoad(repo).GetMeta("Lists")[0];
            Assert.Equal(new List<string> { "a|b", "", "c\\d", "e" }, loaded.Get<List<string>>("texts"));
            Assert.Equal(new List<Vector2> { new Vector2(1, 2), new Vector2(-0.5f, 3) }, loaded.Get<List<Vector2>>("vectors"));
            // An empty list loads as an empty list, not as null.
            Assert.Empty(loaded.Get<List<Color>>("colors"));
            Assert.True(((BGFieldListColorAdvanced)loaded.Meta.GetField("colors")).HideAlpha);
        }

        [Fact]
        public void HashtableKeysAndValuesKeepTheirFieldTypes()
        {
            var repo = new BGRepo();
            var meta = new BGMetaRow(repo, "Tables");
            // The key and value fields only describe types, so they are made on a table in a
            // separate repo rather than on Tables.
            var kinds = new BGMetaRow(new BGRepo(), "Kinds");
            var field = new BGFieldHashtable(meta, "table", new BGFieldString(kinds, "key"), new BGFieldListInt(kinds, "value"));
            // A list cannot serve as a key, and the failed constructor leaves no field behind.
            Assert.Throws<BGException>(() => new BGFieldHashtable(meta, "bad", new BGFieldListInt(kinds, "key2"), new BGFieldInt(kinds, "value2")));
            Assert.False(meta.HasField("bad"));
            var row = meta.NewEntity();
            field[row.Index] = new System.Collections.Hashtable { { "one", new List<int> { 1 } }, { "a|b", new List<int> { 2, 3 } } };

            field.CreateKeyValueDelegates(out var key, out var value);
            Assert.Equal(typeof(string), key.ValueType);
            // IsSupported checks an entry against the key and value types: a string key passes, an
            // int key fails.
            Assert.True(BGFieldHashtable.IsSupported(key, value, "x", new List<int>()));
            Assert.False(BGFieldHashtable.IsSupported(key, value, 1, new List<int>()));

            var loaded = SaveAndLoad(repo).GetMeta("Tables")[0].Get<System.Collections.Hashtable>("table");
            Assert.Equal(2, loaded.Count);
            Assert.Equal(new List<int> { 2, 3 }, loaded["a|b"]);
        }
    }
}
