using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A view: a set of fields that several tables have in common. The tables it maps must each have a field of the same name and
    /// type for every field of the view, so that rows of any of them can be used through it.
    /// </summary>
    public class BGMetaView : BGMetaObject
    {
        /// <summary>The tables a view maps</summary>
        public class MetaMappings
        {
            private readonly BGMetaView view;
            private readonly List<BGId> metaIds = new List<BGId>();

            internal MetaMappings(BGMetaView view)
            {
                this.view = view;
            }

            public int MappingsCount
            {
                get { return metaIds.Count; }
            }

            public BGId[] IncludedMetas
            {
                get { return metaIds.ToArray(); }
            }

            public bool IsIncluded(BGId metaId)
            {
                return metaIds.Contains(metaId);
            }

            public void Add(BGId metaId)
            {
                // Adding a mapped table again does nothing; an unknown id throws.
                if (metaIds.Contains(metaId)) return;
                var meta = view.Repo.GetMeta(metaId);
                BGException.ThrowIf(meta == null, "View [{0}] can not map table with id [{1}]: no such table", view.Name, metaId);
                metaIds.Add(metaId);
                // The event names the mapped table, not the view.
                view.Repo.Events.FireStructureChange(meta);
            }

            public void Remove(BGId metaId)
            {
                // Removing a table that is not mapped fires nothing.
                if (!metaIds.Remove(metaId)) return;
                // RemoveMeta calls this before the table leaves the repo, so the lookup still
                // finds it.
                view.Repo.Events.FireStructureChange(view.Repo.GetMeta(metaId));
            }

            /// <summary>Throws if the table lacks a field of the view</summary>
            public void CheckStatus(BGMetaEntity meta)
            {
                view.DelegateMeta.ForEachField(viewField =>
                {
                    // Fields match by name and exact type; a subclass of the view field's type
                    // does not count.
                    var field = meta.GetField(viewField.Name, false);
                    BGException.ThrowIf(field == null, "Table [{0}] has no field [{1}]", meta.Name, viewField.Name);
                    BGException.ThrowIf(field.GetType() != viewField.GetType(), "Field [{0}] is a {1}, the view needs a {2}", field.FullName,
                        field.DisplayName, viewField.DisplayName);
                });
            }
        }

        private readonly BGRepo repo;

        public BGMetaView(BGRepo repo, string name) : this(repo, BGId.NewId, name)
        {
        }

        /// <summary>
        /// AddView comes last, once the fields and mappings exist; it throws if the name is taken.
        /// </summary>
        public BGMetaView(BGRepo repo, BGId id, string name) : base(id, name)
        {
            this.repo = repo;
            // The fields table takes the view's id and name, which is why Equals treats the two as
            // one.
            DelegateMeta = new BGMetaViewFields(this);
            Mappings = new MetaMappings(this);
            repo.AddView(this);
        }

        public override BGRepo Repo
        {
            get { return repo; }
        }

        public override string FullName
        {
            get { return Name; }
        }

        /// <summary>Holds the view's fields (it has no rows and is not one of the repo's tables)</summary>
        public BGMetaEntity DelegateMeta { get; }

        public MetaMappings Mappings { get; }

        public List<BGMetaEntity> Metas
        {
            get
            {
                var result = new List<BGMetaEntity>();
                foreach (var id in Mappings.IncludedMetas)
                {
                    var meta = repo.GetMeta(id);
                    // Ids of tables no longer in the repo are skipped.
                    if (meta != null) result.Add(meta);
                }
                return result;
            }
        }

        /// <summary>Relations that point to this view</summary>
        public List<BGAbstractRelationI> RelationsInbound
        {
            get
            {
                var result = new List<BGAbstractRelationI>();
                repo.ForEachField(field =>
                {
                    if (field is BGFieldViewRelationI relation && relation.View == this) result.Add(relation);
                });
                return result;
            }
        }

        /// <summary>How many rows point (through this view) to rows of the table</summary>
        public int CountRelatedEntities(BGId metaId)
        {
            var meta = repo.GetMeta(metaId);
            if (meta == null) return 0;
            var count = 0;
            foreach (var relation in RelationsInbound)
            {
                // Every inbound relation is counted for each row, so a row pointed to by two
                // relations counts twice; a null list counts as 0.
                foreach (var entity in meta) count += relation.GetRelatedIn(entity.Id)?.Count ?? 0;
            }
            return count;
        }

        /// <summary>Views can hold any field type but relations</summary>
        public static bool IsFieldTypeSupported(Type fieldType)
        {
            // A relation type, including a view relation, gives false; a non-field type gives
            // false too.
            return typeof(BGField).IsAssignableFrom(fieldType) && !typeof(BGAbstractRelationI).IsAssignableFrom(fieldType);
        }

        protected override void CheckNewName(string newName)
        {
            repo.ErrorIfMetaNameIsNotUnique(newName);
        }

        protected override void OnDelete()
        {
            repo.RemoveView(this);
        }

        /// <summary>A view and the table of its fields stand for the same thing (the editor selects one for the other)</summary>
        public override bool Equals(object obj)
        {
            // Both objects hash by the shared id, so the pair stays consistent in hash sets.
            return ReferenceEquals(this, obj) || ReferenceEquals(DelegateMeta, obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        private sealed class BGMetaViewFields : BGMetaEntity
        {
            private readonly BGMetaView view;

            /// <summary>
            /// Takes the view's id, so its hash matches the view's.
            /// </summary>
            internal BGMetaViewFields(BGMetaView view) : base(view.repo, view.Id, view.Name, false)
            {
                this.view = view;
            }

            public override bool Equals(object obj)
            {
                return ReferenceEquals(this, obj) || ReferenceEquals(view, obj);
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }
        }
    }
}
