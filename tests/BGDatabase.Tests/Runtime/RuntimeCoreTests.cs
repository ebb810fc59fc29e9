/*
 * Checks core database behavior using the test field types from RuntimeTestFields. The tests cover
 * name rules for tables, fields and rows, and what deleting rows and tables does to fields that
 * point at them. They also cover moving, swapping and sorting rows. A full save and load is tested
 * both into a new repo and through the static default repo, read from a file under the Unity asset
 * folder. AssertSame compares two repos table by table and field by field, matching them by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BansheeGz.BGDatabase;
using Xunit;

namespace BGDatabase.Tests.Runtime
{
    public class RuntimeCoreTests
    {
        [Fact]
        public void NamesAreValidAndUniqueWhereTheyMustBe()
        {
            var repo = new BGRepo();
            var items = new BGMetaRow(repo, "Items");
            // Table names are unique across plain tables and views, and must not start with a
            // digit or contain a space; renaming onto a taken name also throws.
            Assert.Throws<BGException>(() => new BGMetaRow(repo, "Items"));
            Assert.Throws<BGException>(() => new BGMetaView(repo, "Items"));
            Assert.Throws<BGException>(() => new BGMetaRow(repo, "2items"));
            Assert.Throws<BGException>(() => new BGMetaRow(repo, "my items"));
            var other = new BGMetaRow(repo, "Other");
            Assert.Throws<BGException>(() => other.Name = "Items");

            new TestIntField(items, "price");
            Assert.Throws<BGException>(() => new TestIntField(items, "price"));
            // Field names are unique only within a table: the reserved name field's name is
            // refused, and Other may reuse price.
            Assert.Throws<BGException>(() => new TestIntField(items, BGMetaEntity.NameName));
            new TestIntField(other, "price");

            var sword = items.NewEntity();
            sword.Name = "sword";
            // Row names may repeat until UniqueName is on, and UniqueName can't be switched on
            // while two rows share a name.
            items.NewEntity().Name = "sword";
            Assert.Throws<BGException>(() => items.UniqueName = true);
            items[1].Name = "axe";
            items.UniqueName = true;
            // Once UniqueName is on, a clashing rename throws and leaves the old name in place.
            Assert.Throws<BGException>(() => items[1].Name = "sword");
            Assert.Equal("axe", items[1].Name);
        }

        [Fact]
        public void DeletingRowsClearsWhatPointsToThem()
        {
            var repo = new BGRepo();
            var items = new BGMetaRow(repo, "Items");
            var price = new TestIntField(items, "price");
            var heroes = new BGMetaRow(repo, "Heroes");
            var weapon = new TestRelationField(heroes, "weapon", items);
            var loot = new BGMetaRow(repo, "Loot");
            var drop = new TestRelationField(loot, "drop", items) { OnEntityDeleteMode = BGEntityDeleteRelationMode.DeleteRelation };

            var sword = items.NewEntity();
            var axe = items.NewEntity();
            price[sword.Index] = 10;
            price[axe.Index] = 20;
            var hero = heroes.NewEntity();
            weapon[hero.Index] = sword;
            loot.NewEntity();
            drop[0] = sword;
            // Both relations to Items are listed as inbound, in the order they were created.
            Assert.Equal(new List<BGAbstractRelationI> { weapon, drop }, items.RelationsInboundNullable);

            // Deleting sword shifts axe from index 1 to 0 along with its price. weapon is cleared
            // under the default mode, and the Loot row is deleted because drop uses
            // DeleteRelation.
            sword.Delete();

            Assert.True(sword.IsDeleted);
            Assert.Equal(1, items.CountEntities);
            Assert.Equal(0, axe.Index);
            Assert.Equal(20, price[axe.Index]);
            Assert.Null(weapon[hero.Index]);
            Assert.Equal(0, loot.CountEntities);

            // Deleting the Items table also deletes the relation field on Heroes that points at
            // it.
            items.Delete();
            Assert.True(weapon.IsDeleted);
            Assert.False(heroes.HasField("weapon"));
            Assert.Null(repo.GetMeta("Items"));
        }

        [Fact]
        public void MovingAndSwappingKeepValuesWithTheirRows()
        {
            var repo = new BGRepo();
            var meta = new BGMetaRow(repo, "Items");
            var price = new TestIntField(meta, "price");
            for (var i = 0; i < 5; i++) price[meta.NewEntity().Index] = i;
            var rows = meta.EntitiesToList();
            var orderEvents = 0;
            repo.Events.On = true;
            meta.EntitiesOrderChanged += (sender, args) => orderEvents++;

            // Reading the arguments as start, target, count, prices 0,1,2,3,4 become 0,4,1,2,3.
            // Moving the two rows at 0 and 1 to index 3 then gives 1,2,3,0,4, and swapping 0 and 4
            // gives 4,2,3,0,1.
            meta.MoveEntities(4, 1, 1);
            Assert.Equal(new[] { 0, 4, 1, 2, 3 }, Values(meta, price));
            meta.MoveEntities(0, 3, 2);
            Assert.Equal(new[] { 1, 2, 3, 0, 4 }, Values(meta, price));
            meta.SwapEntities(0, 4);
            Assert.Equal(new[] { 4, 2, 3, 0, 1 }, Values(meta, price));
            // Sorting by price restores the original row order; the two moves, the swap and the
            // sort make four order events.
            meta.SortEntities((a, b) => price[a.Index].CompareTo(price[b.Index]));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Values(meta, price));
            Assert.Equal(rows, meta.EntitiesToList());
            Assert.All(rows, row => Assert.Equal(row, meta[row.Index]));
            Assert.Equal(4, orderEvents);

            meta.SwapFields(0, 1);
            Assert.Equal(0, price.Index);
            var other = new BGMetaRow(repo, "Other");
            repo.SwapMetas(meta.Index, other.Index);
            Assert.Equal(new List<BGMetaEntity> { other, meta }, repo.FindMetas());
            Assert.Equal(0, other.Index);
        }

        [Fact]
        public void SavedDatabaseLoadsBackTheSame()
        {
            var repo = new BGRepo();
            var items = new BGMetaRow(repo, "Items") { UniqueName = true, Comment = "all items" };
            var price = new TestIntField(items, "price") { DefaultValue = "5", Required = true };
            var heroes = new BGMetaRow(repo, "Heroes");
            var weapon = new TestRelationField(heroes, "weapon", items);
            var sword = items.NewEntity();
            sword.Name = "sword";
            price[sword.Index] = 12;
            var axe = items.NewEntity();
            axe.Name = "axe";
            weapon[heroes.NewEntity().Index] = axe;
            new BGKey("byPrice", price) { IsUnique = true };
            var view = new BGMetaView(repo, "Priced");
            new TestIntField(view.DelegateMeta, "price");
            view.Mappings.Add(items.Id);
            repo.Addons.Add(new BGAddonMinify { EmulateBuild = true });
            var bytes = repo.Save();

            var loaded = new BGRepo();
            loaded.Load(bytes);
            AssertSame(repo, loaded);
            Assert.Equal(bytes, loaded.Save());

            // A random folder name keeps runs apart. The file goes in a Resources folder below it,
            // and DefaultRepoAssetPath names the asset to load.
            var assetName = "r1_" + Guid.NewGuid().ToString("N");
            var folder = Path.Combine(UnityEngine.Application.dataPath, assetName, "Resources");
            Directory.CreateDirectory(folder);
            var oldPath = BGRepo.DefaultRepoAssetPath;
            try
            {
                File.WriteAllBytes(Path.Combine(folder, assetName + ".bytes"), bytes);
                BGRepo.DefaultRepoAssetPath = assetName;
                bool? loadedOk = null;
                Action<bool> onLoad = ok => loadedOk = ok;
                // OnLoad is static, so the handler is removed right after Load so that it does not
                // outlive this test.
                BGRepo.OnLoad += onLoad;
                BGRepo.Load();
                BGRepo.OnLoad -= onLoad;
                Assert.True(loadedOk);
                Assert.True(BGRepo.Ok);
                AssertSame(repo, BGRepo.I);
            }
            finally
            {
                // Restores the static default repo settings and deletes the random folder, the
                // parent of Resources, even when an assertion fails.
                BGRepo.DefaultRepoAssetPath = oldPath;
                BGRepo.DefaultRepoLoaded = false;
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }

        /// <summary>
        /// Prices in the table's current row order.
        /// </summary>
        private static int[] Values(BGMetaEntity meta, TestIntField field)
        {
            return meta.EntitiesToList().ConvertAll(entity => field[entity.Index]).ToArray();
        }

        /// <summary>
        /// Matches tables, fields and rows by id and compares values as text through each field's
        /// ToString. The final checks cover what the per-field loop cannot: a relation must resolve
        /// to the loaded row object itself, and the view mappings, the view's own field and the
        /// addon setting must all survive.
        /// </summary>
        private static void AssertSame(BGRepo expected, BGRepo actual)
        {
            Assert.Equal(expected.CountMeta, actual.CountMeta);
            expected.ForEachMeta(meta =>
            {
                var other = actual.GetMeta(meta.Id);
                Assert.Equal(meta.GetType(), other.GetType());
                Assert.Equal(meta.Name, other.Name);
                Assert.Equal(meta.Index, other.Index);
                Assert.Equal(meta.UniqueName, other.UniqueName);
                Assert.Equal(meta.Comment, other.Comment);
                Assert.Equal(meta.CountFields, other.CountFields);
                meta.ForEachField(field =>
                {
                    var otherField = other.GetField(field.Id);
                    Assert.Equal(field.GetType(), otherField.GetType());
                    Assert.Equal(field.Name, otherField.Name);
                    Assert.Equal(field.Index, otherField.Index);
                    Assert.Equal(field.System, otherField.System);
                    Assert.Equal(field.DefaultValue, otherField.DefaultValue);
                    Assert.Equal(field.Required, otherField.Required);
                    Assert.Equal(field.ConfigToString(), otherField.ConfigToString());
                    foreach (var entity in meta) Assert.Equal(field.ToString(entity.Index), otherField.ToString(other.GetEntity(entity.Id).Index));
                });
                Assert.Equal(meta.EntitiesToList().ConvertAll(e => e.Id), other.EntitiesToList().ConvertAll(e => e.Id));
                Assert.Equal(meta.FindKeys().ConvertAll(k => k.Name + k.IsUnique + k.ConfigToString()),
                    other.FindKeys().ConvertAll(k => k.Name + k.IsUnique + k.ConfigToString()));
            });
            var heroes = actual.GetMeta("Heroes");
            // Items row 1 is axe, the weapon of the only hero.
            Assert.Same(actual.GetMeta("Items").GetEntity(expected.GetMeta("Items")[1].Id), heroes.GetField("weapon").GetValue(0));
            var view = actual.GetView("Priced");
            Assert.Equal(new[] { actual.GetMeta("Items").Id }, view.Mappings.IncludedMetas);
            Assert.True(view.DelegateMeta.HasField("price"));
            Assert.True(actual.Addons.Get<BGAddonMinify>().EmulateBuild);
        }
    }
}
