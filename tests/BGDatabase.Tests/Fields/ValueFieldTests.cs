/*
 * Checks value fields of many types. One row gets a value in every field. A duplicate of the row,
 * and the same row after a save and load, must both give back the exact values and field settings.
 * Further tests cover converting values between field types through CopyValue, default values and
 * change events for new rows, and the attributes and constructor that every field type in the
 * library's assembly must declare.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;
using static BGDatabase.Tests.Fields.FieldTestUtil;

namespace BGDatabase.Tests.Fields
{
    public class ValueFieldTests
    {
        [Fact]
        public void PlainValuesAreSetCopiedConvertedSavedAndLoaded()
        {
            var repo = new BGRepo();
            var meta = new BGMetaRow(repo, "Values");
            var row = meta.NewEntity();
            // The extra ticks put the value below whole seconds, so a round trip must keep full
            // precision and the Utc kind, even though the field's CustomFormat shows only the
            // year.
            var date = new DateTime(2024, 2, 29, 13, 14, 15, DateTimeKind.Utc).AddTicks(1234567);
            var guid = Guid.NewGuid();
            var id = BGId.NewId;
            var bounds = new Bounds { center = new Vector3(1, 2, 3), extents = new Vector3(4, 5, 6) };
            new BGFieldInt(meta, "i")[row.Index] = -42;
            new BGFieldFloat(meta, "f")[row.Index] = 0.1f;
            new BGFieldDouble(meta, "d")[row.Index] = Math.PI;
            new BGFieldDecimal(meta, "m")[row.Index] = 12.345m;
            // Contains |, ; and a backslash, characters that save and load must keep intact.
            new BGFieldString(meta, "s")[row.Index] = "a|b;c\\d";
            new BGFieldDateTime(meta, "date") { CustomFormat = "yyyy" }[row.Index] = date;
            new BGFieldGuid(meta, "g")[row.Index] = guid;
            new BGFieldId(meta, "id")[row.Index] = id;
            new BGFieldKeyCode(meta, "key")[row.Index] = KeyCode.Space;
            new BGFieldVector3(meta, "v")[row.Index] = new Vector3(1.5f, -2, 1e-7f);
            new BGFieldQuaternion(meta, "q")[row.Index] = new Quaternion(0.1f, 0.2f, 0.3f, 0.4f);
            new BGFieldColorAdvanced(meta, "color") { Hdr = true }[row.Index] = new Color(0.25f, 0.5f, 0.75f, 1);
            new BGFieldRect(meta, "rect")[row.Index] = new Rect(1, 2, 3, 4);
            new BGFieldBounds(meta, "bounds")[row.Index] = bounds;
            new BGFieldIntNullable(meta, "nullInt")[row.Index] = 7;
            // Left without a value, so it must read back as null.
            new BGFieldVector2Nullable(meta, "nullVector");
            new BGFieldArrayByte(meta, "bytes")[row.Index] = new byte[] { 0, 255, 7 };
            // A 2 by 3 grid, checked element by element after the copy and after the load.
            new BGFieldBool2d(meta, "grid") { DefaultRows = 2, SwapAxis = true }[row.Index] = new[,] { { true, false, true }, { false, false, true } };
            new BGFieldGradient(meta, "gradient")[row.Index] = new Gradient();

            var copy = row.Duplicate();
            var loaded = SaveAndLoad(repo);
            foreach (var entity in new[] { copy, loaded.GetMeta("Values")[0] })
            {
                var values = entity.Meta;
                Assert.Equal(-42, entity.Get<int>("i"));
                Assert.Equal(0.1f, entity.Get<float>("f"));
                Assert.Equal(Math.PI, entity.Get<double>("d"));
                Assert.Equal(12.345m, entity.Get<decimal>("m"));
                Assert.Equal("a|b;c\\d", entity.Get<string>("s"));
                Assert.Equal(date, entity.Get<DateTime>("date"));
                Assert.Equal(DateTimeKind.Utc, entity.Get<DateTime>("date").Kind);
                Assert.Equal(guid, entity.Get<Guid>("g"));
                Assert.Equal(id, entity.Get<BGId>("id"));
                Assert.Equal(KeyCode.Space, entity.Get<KeyCode>("key"));
                Assert.Equal(new Vector3(1.5f, -2, 1e-7f), entity.Get<Vector3>("v"));
                Assert.Equal(new Quaternion(0.1f, 0.2f, 0.3f, 0.4f), entity.Get<Quaternion>("q"));
                Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1), entity.Get<Color>("color"));
                Assert.Equal(new Rect(1, 2, 3, 4), entity.Get<Rect>("rect"));
                Assert.Equal(bounds, entity.Get<Bounds>("bounds"));
                Assert.Equal(7, entity.Get<int?>("nullInt"));
                Assert.Null(entity.Get<Vector2?>("nullVector"));
                Assert.Equal(new byte[] { 0, 255, 7 }, entity.Get<byte[]>("bytes"));
                Assert.Equal(new[,] { { true, false, true }, { false, false, true } }, entity.Get<bool[,]>("grid"));
                Assert.NotNull(entity.Get<Gradient>("gradient"));
                Assert.Equal("yyyy", ((BGFieldDateTime)values.GetField("date")).CustomFormat);
                Assert.True(((BGFieldColorAdvanced)values.GetField("color")).Hdr);
                Assert.True(((BGFieldBool2d)values.GetField("grid")).SwapAxis);
                Assert.Equal(2, ((BGFieldBool2d)values.GetField("grid")).DefaultRows);
            }
            // The duplicate holds its own byte array, not the original's.
            Assert.NotSame(row.Get<byte[]>("bytes"), copy.Get<byte[]>("bytes"));

            var asLong = new BGFieldLong(meta, "asLong");
            var asDouble = new BGFieldDouble(meta, "asDouble");
            var asText = new BGFieldText(meta, "asText");
            // CopyValue converts between field types: int to long, float to double, and Vector3 to
            // text and back again.
            asLong.CopyValue(meta.GetField("i"), row.Index, row.Index);
            asDouble.CopyValue(meta.GetField("f"), row.Index, row.Index);
            asText.CopyValue(meta.GetField("v"), row.Index, row.Index);
            Assert.Equal(-42L, asLong[row.Index]);
            // Compared to 6 places because 0.1f widened to double is not exactly 0.1.
            Assert.Equal(0.1, asDouble[row.Index], 6);
            // Parsing the text back gives the exact vector, including the 1e-7 component.
            new BGFieldVector3(meta, "backToVector").CopyValue(asText, row.Index, row.Index);
            Assert.Equal(new Vector3(1.5f, -2, 1e-7f), row.Get<Vector3>("backToVector"));
        }

        [Fact]
        public void NewRowsGetTheDefaultValueAndChangesAreReported()
        {
            var repo = new BGRepo();
            repo.Events.On = true;
            var meta = new BGMetaRow(repo, "Values");
            // The default is given as a string, and the field parses it into the value a new row
            // starts with.
            var field = new BGFieldInt(meta, "i") { DefaultValue = "5" };
            var changes = 0;
            field.ValueChanged += (sender, args) => changes++;
            var row = meta.NewEntity();
            Assert.Equal(5, field[row.Index]);
            field[row.Index] = 5;
            field[row.Index] = 6;
            field.ClearValue(row.Index);
            // ClearValue gives 0, not the default value 5.
            Assert.Equal(0, field[row.Index]);
            // Row creation and the three writes add up to exactly two reported changes.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void EveryFieldTypeNamesItsEditorManagerUnderAUniqueName()
        {
            var names = new System.Collections.Generic.HashSet<string>();
            foreach (var type in BGField.FieldTypes)
            {
                // Only field types from the library's own assembly are checked.
                if (type.Assembly != typeof(BGField).Assembly) continue;
                var descriptor = (BGField.FieldDescriptor)Attribute.GetCustomAttribute(type, typeof(BGField.FieldDescriptor), false);
                Assert.True(descriptor != null, type.FullName);
                // Each descriptor names an editor manager class by its full name, and no two field
                // types share a descriptor name.
                Assert.StartsWith("BansheeGz.BGDatabase.Editor.BGFieldManager", descriptor.ManagerType);
                Assert.True(names.Add(descriptor.Name), descriptor.Name);
                // Each type also needs a constructor taking a table, an id and a name, like the
                // one the test fields in RuntimeTestFields declare.
                Assert.NotNull(type.GetConstructor(new[] { typeof(BGMetaEntity), typeof(BGId), typeof(string) }));
            }
        }
    }
}
