using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A top-level table whose rows stand on their own</summary>
    public abstract class BGMetaRowContract : BGMetaEntity
    {
        protected BGMetaRowContract(BGRepo repo, string name) : base(repo, name)
        {
        }

        protected BGMetaRowContract(BGRepo repo, BGId id, string name) : base(repo, id, name)
        {
        }

        /// <summary>A copy of this table under a new name and new ids: its fields, and its rows if copyRows</summary>
        public BGMetaEntity Duplicate(string name, bool copyRows)
        {
            // Checked first, so a clash throws before anything is created.
            Repo.ErrorIfMetaNameIsNotUnique(name);
            // Same kind (by type name) and settings; only the id and the name are new.
            var copy = Create(Repo, GetType().FullName, BGId.NewId, name, ConfigToString(), false, null, UniqueName, Singleton, EmptyName);
            copy.Comment = Comment;
            CopyFields(this, copy, null);
            if (!copyRows) return copy;
            ForEachEntity(entity => CopyRow(entity, copy.NewEntity()));
            return copy;
        }

        /// <summary>Copies the row's values to its copy; a nested field's rows are copied to the copy's nested table, owned by the row copy</summary>
        private static void CopyRow(BGEntity entity, BGEntity entityCopy)
        {
            entityCopy.Meta.ForEachField(fieldCopy =>
            {
                // The owner relation is skipped: each nested row copy is created with its owner,
                // which sets it.
                if (BGMetaNested.IsNestedRelation(fieldCopy)) return;
                // Fields are matched by name, since the copy's fields have new ids but the same
                // names.
                var field = entity.Meta.GetField(fieldCopy.Name);
                if (!(fieldCopy is BGFieldNestedContract nestedCopy)) fieldCopy.CopyValue(field, entity.Index, entityCopy.Index);
                else foreach (var nested in ((BGFieldNestedContract)field)[entity.Index]) CopyRow(nested, ((BGMetaNestedContract)nestedCopy.NestedMeta).NewEntity(entityCopy));
            });
        }

        /// <summary>Copies the fields (but the skipped) under new ids; a nested field's copy gets a copy of its nested table</summary>
        private static BGField[] CopyFields(BGMetaEntity from, BGMetaEntity to, Predicate<BGField> skip)
        {
            var copies = new List<BGField>();
            from.ForEachField(field =>
            {
                if (skip != null && skip(field)) return;
                var config = field.ConfigToString();
                // Only nested fields with an owner relation get a copy of their nested table; the
                // others keep their settings as they are.
                if (field is BGFieldNestedContract nested && nested.OwnerRelation != null) config = CopyNested(nested, to, config);
                var fieldCopy = BGField.Create(to, field.GetType().FullName, BGId.NewId, field.Name, config, field.System, field.Addon,
                    field.DefaultValue, field.Required);
                fieldCopy.Comment = field.Comment;
                copies.Add(fieldCopy);
            });
            return copies.ToArray();
        }

        /// <summary>A copy of the nested table of the field, owned by the table copy: returns the field's settings naming it</summary>
        private static string CopyNested(BGFieldNestedContract field, BGMetaEntity owner, string config)
        {
            var nested = field.NestedMeta;
            var nestedCopy = new BGMetaNested(owner.Repo, nested.DuplicateMetaName()) { Comment = nested.Comment };
            // The copy's owner relation, named after the owner table and pointing at the table
            // copy.
            var relation = new BGFieldRelationSingle(nestedCopy, owner.Name, owner) { OnEntityDeleteMode = BGEntityDeleteRelationMode.DeleteRelation, System = true };
            nestedCopy.OwnerRelationId = relation.Id;
            // The old owner relation is skipped because the one made above replaces it.
            CopyFields(nested, nestedCopy, nestedField => nestedField is BGFieldEntityName || nestedField == field.OwnerRelation);
            // The settings text refers to the nested table and owner relation by id, so swapping
            // the ids points the field copy at the new ones.
            return config.Replace(nested.Id.ToString(), nestedCopy.Id.ToString()).Replace(field.OwnerRelation.Id.ToString(), relation.Id.ToString());
        }
    }
}
