/*
 * Tests the settings that decide which tables and fields a merge includes, and the modding
 * protection rules for rows and cells. Each test builds its own BGRepo or its own ids, so these
 * tests leave the default repo alone.
 */
using BansheeGz.BGDatabase;
using Xunit;

namespace BGDatabase.Tests.Binders
{
    public class MergeSettingsTests
    {
        [Fact]
        public void EntityMergeIncludesTablesAndFieldsByTheirSettings()
        {
            var repo = new BGRepo();
            var items = new BGMetaRow(repo, "Items");
            var price = new BGFieldInt(items, "price");
            var weight = new BGFieldInt(items, "weight");
            // With UpdateMatching true on the whole merge, Ensure(items.Id, true) makes table
            // settings that start with UpdateMatching true, as the assert below checks.
            var settings = new BGMergeSettingsEntity { Mode = BGMergeModeEnum.Merge, UpdateMatching = true };
            var changes = 0;
            // Counts change events: Ensure, AddField and setting UseIncludedFields make the 3
            // checked below.
            settings.OnChange += () => changes++;

            Assert.False(settings.IsMetaIncluded(items.Id));
            var itemSettings = settings.Ensure(items.Id, true);
            Assert.True(itemSettings.UpdateMatching);
            Assert.True(settings.IsMetaIncluded(items.Id));
            Assert.False(settings.IsFieldIncluded(price));

            itemSettings.AddField(price.Id);
            Assert.True(settings.IsFieldIncluded(price));
            Assert.False(settings.IsFieldIncluded(weight));
            // Turning off UseIncludedFields includes every field of the table, so weight counts
            // too.
            itemSettings.UseIncludedFields = false;
            Assert.True(settings.IsFieldIncluded(weight));
            Assert.Equal(3, changes);

            // In Merge mode a table that does not update matching rows includes none of its
            // fields; Replace mode includes price anyway.
            itemSettings.UpdateMatching = false;
            Assert.False(settings.IsFieldIncluded(price));
            settings.Mode = BGMergeModeEnum.Replace;
            Assert.True(settings.IsFieldIncluded(price));
        }

        [Fact]
        public void MetaMergeIncludesWholeTablesOrChosenFields()
        {
            var repo = new BGRepo();
            var items = new BGMetaRow(repo, "Items");
            var price = new BGFieldInt(items, "price");
            var settings = new BGMergeSettingsMeta { Mode = BGMergeModeEnum.Merge };

            Assert.False(settings.HasAny);
            // In a meta merge, adding a field includes only that field, not the whole table;
            // Remove drops the table's fields as well.
            settings.Ensure(items.Id).AddField(price.Id);
            Assert.False(settings.IsMetaIncluded(items.Id));
            Assert.True(settings.IsFieldIncluded(price));
            settings.Remove(items.Id);
            Assert.False(settings.IsFieldIncluded(price));
        }

        [Fact]
        public void CellProtectionWinsOverRowProtection()
        {
            var meta = BGId.NewId;
            var field = BGId.NewId;
            var row = BGId.NewId;
            var protection = new BGModdingRepoProtection();
            Assert.False(protection.IsEditDisabled(meta, field, row));

            Assert.True(protection.AddRowEdit(meta, row, true));
            // Adding the same row rule twice returns false the second time.
            Assert.False(protection.AddRowEdit(meta, row, true));
            Assert.True(protection.IsEditDisabled(meta, field, row));
            // A cell-level enable wins over the row's disabled edit for that cell only; the field
            // as a whole has no edit rule.
            protection.AddEnabled(meta, field, row);
            Assert.False(protection.IsEditDisabled(meta, field, row));
            Assert.False(protection.GetFieldEdit(meta, field));

            // Delete rules are kept apart from edit rules and can be removed again.
            Assert.True(protection.AddRowDelete(meta, row, true));
            Assert.True(protection.IsDeleteDisabled(meta, row));
            Assert.True(protection.RemoveRowDelete(meta, row));
            Assert.False(protection.IsDeleteDisabled(meta, row));
        }
    }
}
