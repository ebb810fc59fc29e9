/*
 * Records row-level differences between two repositories and replays them onto a third. Create
 * compares tables present in both, row by row and field by field, and keeps only tables that have
 * changes. Save and LoadStatic move the lists to and from JSON. ApplyTo works in two passes over
 * all tables: first it deletes and creates rows, then it writes values. It consults an optional
 * protection object to skip deletes, adds or edits it disables.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// The row changes that turn a saved database into the current one: added rows with their values, changed cells and deleted rows,
    /// per table (tables and fields are matched by id; structure changes are not part of it). Saved as UTF-8 JSON; an empty file is an empty delta.
    /// </summary>
    public class BGRepoDelta
    {
        /// <summary>
        /// Not readonly: LoadStatic replaces it with the deserialized list.
        /// </summary>
        private List<MetaDelta> metas = new List<MetaDelta>();

        private BGRepoDelta()
        {
        }

        public static BGRepoDelta Create(BGRepo saved, BGRepo current)
        {
            var delta = new BGRepoDelta();
            current.ForEachMeta(meta =>
            {
                var savedMeta = saved.GetMeta(meta.Id);
                // Tables that exist in only one of the repos are ignored entirely.
                if (savedMeta == null) return;
                var metaDelta = new MetaDelta { Id = meta.Id.ToString() };
                foreach (var entity in meta)
                {
                    var row = new RowDelta { Id = entity.Id.ToString() };
                    var savedEntity = savedMeta.GetEntity(entity.Id);
                    if (savedEntity == null)
                    {
                        // An added row stores every current field, not only fields the saved table
                        // also has.
                        meta.ForEachField(field => row.Values[field.Id.ToString()] = field.ToString(entity.Index));
                        metaDelta.Added.Add(row);
                        continue;
                    }
                    // A changed row records only fields present in both tables with the same id
                    // and type, and only those whose stored values differ.
                    BGRepoDeltaUtils.ForEachMatchingField(meta, savedMeta, (field, savedField) =>
                    {
                        if (!field.AreStoredValuesEqual(savedField, entity.Index, savedEntity.Index)) row.Values[field.Id.ToString()] = field.ToString(entity.Index);
                    });
                    if (row.Values.Count > 0) metaDelta.Changed.Add(row);
                }
                foreach (var savedEntity in savedMeta)
                {
                    // A saved row counts as deleted when the current table no longer has its id.
                    if (BGRepoDeltaUtils.IsDeleted(meta, savedEntity.Id)) metaDelta.Deleted.Add(savedEntity.Id.ToString());
                }
                if (metaDelta.Added.Count + metaDelta.Changed.Count + metaDelta.Deleted.Count > 0) delta.metas.Add(metaDelta);
            });
            return delta;
        }

        public static BGRepoDelta LoadStatic(byte[] content)
        {
            var delta = new BGRepoDelta();
            // A JSON null gives a null list, so the empty list is kept in that case.
            if (content != null && content.Length > 0) delta.metas = JsonSerializer.Deserialize<List<MetaDelta>>(content) ?? delta.metas;
            return delta;
        }

        public byte[] Save()
        {
            return JsonSerializer.SerializeToUtf8Bytes(metas, new JsonSerializerOptions { WriteIndented = true });
        }

        /// <summary>Deletes, adds and changes the rows of the repo; what the protection disables (if there is one) is left as it is</summary>
        public void ApplyTo(BGRepo repo, BGModdingRepoProtection protection)
        {
            foreach (var metaDelta in metas)
            {
                var meta = repo.GetMeta(BGId.Parse(metaDelta.Id));
                if (meta == null) continue;
                var deleted = new List<BGEntity>();
                foreach (var id in metaDelta.Deleted)
                {
                    var entity = meta.GetEntity(BGId.Parse(id));
                    // Ids not found in the repo and rows the protection keeps are left out. What
                    // remains is deleted in one call.
                    if (entity != null && (protection == null || !protection.IsDeleteDisabled(meta.Id, entity.Id))) deleted.Add(entity);
                }
                meta.DeleteEntities(deleted);
                // With adding disabled, this table gets no new rows. Its deletions above still
                // apply, and SetValues later skips its added rows because they do not exist.
                if (protection != null && protection.IsAddDisabled(meta.Id)) continue;
                foreach (var row in metaDelta.Added)
                {
                    var id = BGId.Parse(row.Id);
                    // An id that already exists is not created twice. Its values are still
                    // overwritten in the second pass.
                    if (!meta.HasEntity(id)) meta.NewEntity(id);
                }
            }

            //values last: a relation may point at a row added to another table
            foreach (var metaDelta in metas)
            {
                var meta = repo.GetMeta(BGId.Parse(metaDelta.Id));
                if (meta == null) continue;
                // Added rows get their values with no protection, so edit protection only guards
                // changed rows.
                foreach (var row in metaDelta.Added) SetValues(meta, row, null);
                foreach (var row in metaDelta.Changed) SetValues(meta, row, protection);
            }
        }

        private static void SetValues(BGMetaEntity meta, RowDelta row, BGModdingRepoProtection protection)
        {
            var entity = meta.GetEntity(BGId.Parse(row.Id));
            if (entity == null) return;
            foreach (var pair in row.Values)
            {
                var field = meta.GetField(BGId.Parse(pair.Key), false);
                // Fields unknown to this table, and cells whose edit is disabled, are skipped; the
                // other values of the row still apply.
                if (field == null || protection != null && protection.IsEditDisabled(meta.Id, field.Id, entity.Id)) continue;
                field.FromString(entity.Index, pair.Value);
            }
        }

        private class MetaDelta
        {
            public string Id { get; set; }
            public List<RowDelta> Added { get; set; } = new List<RowDelta>();
            public List<RowDelta> Changed { get; set; } = new List<RowDelta>();
            public List<string> Deleted { get; set; } = new List<string>();
        }

        private class RowDelta
        {
            public string Id { get; set; }
            public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
        }
    }
}
