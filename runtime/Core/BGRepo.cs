/*
 * Holds a database's tables in an ordered list with id and name lookups, plus its views, events
 * and addons. AddMeta, RemoveMeta and RenameMeta keep the three table collections in step, and
 * tables and views share one name space. Load clears everything, then reads bytes in the format
 * Save writes, with events switched off.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A database: tables (metas), views and addons, with its events. BGRepo.I is the default database, loaded from the
    /// database asset; any other repo is a free-standing one (new BGRepo(), filled by hand or by Load(bytes)).
    /// </summary>
    public partial class BGRepo
    {
        public const string CHANGE_VALUE = "BGDatabase: value change";
        public const string CHANGE_VALUE_REF = "BGDatabase: reference change";

        /// <summary>
        /// The list keeps table order for SwapMetas and GetMeta(int). The two dictionaries index
        /// the same tables and must hold exactly the same entries.
        /// </summary>
        private readonly List<BGMetaEntity> metas = new List<BGMetaEntity>();
        private readonly Dictionary<BGId, BGMetaEntity> id2Meta = new Dictionary<BGId, BGMetaEntity>();
        private readonly Dictionary<string, BGMetaEntity> name2Meta = new Dictionary<string, BGMetaEntity>();
        private readonly List<BGMetaView> views = new List<BGMetaView>();

        public BGRepo()
        {
            // The default database replaces this private set with the shared DefaultEvents after
            // each load.
            Events = new BGRepoEvents();
            Addons = new BGAddons(this);
        }

        public BGRepoEvents Events { get; private set; }

        public BGAddons Addons { get; }

        public int BinaryFormatVersion
        {
            get { return BGRepoSerializer.Version; }
        }

        //================================ tables
        public int CountMeta
        {
            get { return metas.Count; }
        }

        public BGMetaEntity this[string name]
        {
            get { return GetMeta(name); }
        }

        public BGMetaEntity this[BGId id]
        {
            get { return GetMeta(id); }
        }

        public BGMetaEntity GetMeta(BGId id)
        {
            // An unknown id gives null; the int overload below throws on an out-of-range index
            // instead.
            return id2Meta.TryGetValue(id, out var meta) ? meta : null;
        }

        public BGMetaEntity GetMeta(int index)
        {
            return metas[index];
        }

        public BGMetaEntity GetMeta(string name)
        {
            // Null is checked first because a Dictionary throws on a null key.
            return name != null && name2Meta.TryGetValue(name, out var meta) ? meta : null;
        }

        /// <summary>The first table of the given kind</summary>
        public T GetMeta<T>() where T : BGMetaEntity
        {
            // Find returns null when no table is a T, and casting null gives null.
            return (T)metas.Find(meta => meta is T);
        }

        public bool HasMeta(string name)
        {
            return GetMeta(name) != null;
        }

        public bool HasMeta(BGId id)
        {
            return id2Meta.ContainsKey(id);
        }

        public void ForEachMeta(Action<BGMetaEntity> action, Predicate<BGMetaEntity> filter = null)
        {
            // Iterates a copy so the action may add or delete tables during the loop.
            foreach (var meta in metas.ToArray())
            {
                if (filter == null || filter(meta)) action(meta);
            }
        }

        public List<BGMetaEntity> FindMetas(List<BGMetaEntity> result = null, Predicate<BGMetaEntity> filter = null)
        {
            result = result ?? new List<BGMetaEntity>();
            // A passed-in list is cleared first, so one list can be reused across calls.
            result.Clear();
            foreach (var meta in metas)
            {
                if (filter == null || filter(meta)) result.Add(meta);
            }
            return result;
        }

        public List<T> FindMetas<T>() where T : BGMetaEntity
        {
            var result = new List<T>();
            foreach (var meta in metas)
            {
                if (meta is T typed) result.Add(typed);
            }
            return result;
        }

        public void SwapMetas(int index1, int index2)
        {
            if (index1 == index2) return;
            var meta = metas[index1];
            metas[index1] = metas[index2];
            metas[index2] = meta;
            // Only the table that was at index1 is reported as changed.
            Events.FireStructureChange(meta);
        }

        /// <summary>Throws if a table or a view already has the name</summary>
        public void ErrorIfMetaNameIsNotUnique(string name)
        {
            // A view named like an existing table is rejected too, and a table named like an
            // existing view.
            BGException.ThrowIf(HasMeta(name), "There is already a table named [{0}]", name);
            BGException.ThrowIf(GetView(name) != null, "There is already a view named [{0}]", name);
        }

        internal int IndexOf(BGMetaEntity meta)
        {
            return metas.IndexOf(meta);
        }

        internal void AddMeta(BGMetaEntity meta)
        {
            ErrorIfMetaNameIsNotUnique(meta.Name);
            // Both checks run before any collection changes, so a rejected table leaves the list
            // and both dictionaries untouched.
            BGException.ThrowIf(id2Meta.ContainsKey(meta.Id), "There is already a table with id [{0}]", meta.Id);
            metas.Add(meta);
            id2Meta.Add(meta.Id, meta);
            name2Meta.Add(meta.Name, meta);
            Events.FireStructureChange(meta);
        }

        /// <summary>Removes the table together with what depends on it: relations to it and its view mappings</summary>
        internal void RemoveMeta(BGMetaEntity meta)
        {
            if (!metas.Contains(meta)) return;
            // Dependants are handled while the table is still registered. Each view drops its
            // mapping, a single-table relation in another table pointing here is deleted, and a
            // many-table relation only loses this target. The table's own fields are skipped.
            foreach (var view in views) view.Mappings.Remove(meta.Id);
            ForEachField(field =>
            {
                if (field.Meta == meta) return;
                if (field is BGRelationI relation && relation.RelatedMeta == meta) field.Delete();
                else if (field is BGManyTablesRelationI manyTables && manyTables.RelatedMetas != null && manyTables.RelatedMetas.Contains(meta))
                    manyTables.RemoveRelatedMeta(meta);
            });
            metas.Remove(meta);
            id2Meta.Remove(meta.Id);
            name2Meta.Remove(meta.Name);
        }

        internal void RenameMeta(BGMetaEntity meta, string oldName)
        {
            // The dictionary is keyed by name, so a rename must re-key it; Add throws if another
            // table already holds the new name.
            name2Meta.Remove(oldName);
            name2Meta.Add(meta.Name, meta);
        }

        //================================ rows and fields of all tables
        public int CountEntities
        {
            get
            {
                var count = 0;
                // Sums every table's row count; for example, tables of 3 and 5 rows give 8.
                foreach (var meta in metas) count += meta.CountEntities;
                return count;
            }
        }

        public BGEntity GetEntity(BGId entityId)
        {
            // Searches table by table and returns the first table's row with that id, or null if
            // none has it.
            foreach (var meta in metas)
            {
                var entity = meta.GetEntity(entityId);
                if (entity != null) return entity;
            }
            return null;
        }

        public void ForEachField(Action<BGField> action, Predicate<BGField> filter = null)
        {
            // Walks a copy of the table list, so actions may change the tables.
            foreach (var meta in metas.ToArray()) meta.ForEachField(action, filter);
        }

        //================================ views
        public BGMetaView GetView(BGId id)
        {
            // Views are searched linearly; null if none matches.
            return views.Find(view => view.Id == id);
        }

        public BGMetaView GetView(string name)
        {
            return views.Find(view => view.Name == name);
        }

        public void ForEachView(Action<BGMetaView> action, Predicate<BGMetaView> filter = null)
        {
            foreach (var view in views.ToArray())
            {
                if (filter == null || filter(view)) action(view);
            }
        }

        public List<BGMetaView> FindViews()
        {
            return new List<BGMetaView>(views);
        }

        internal void AddView(BGMetaView view)
        {
            ErrorIfMetaNameIsNotUnique(view.Name);
            // The event carries null because no table is concerned.
            views.Add(view);
            Events.FireStructureChange(null);
        }

        internal void RemoveView(BGMetaView view)
        {
            // This only drops the view from the list; the Delete that calls it fires the event
            // afterwards.
            views.Remove(view);
        }

        //================================ whole database
        /// <summary>Removes all tables, views and addons</summary>
        public void Clear()
        {
            // Iterates copies because each Delete removes its object from these lists.
            foreach (var meta in metas.ToArray()) meta.Delete();
            foreach (var view in views.ToArray()) view.Delete();
            Addons.Clear();
            Events.FireStructureChange(null);
        }

        /// <summary>The database as bytes (the format Load reads)</summary>
        public byte[] Save()
        {
            return BGRepoSerializer.Write(this);
        }

        /// <summary>Replaces the content with the database read from bytes</summary>
        public void Load(byte[] content)
        {
            // With events off, listeners hear neither the deletions of Clear nor each table added
            // while reading.
            Events.WithEventsDisabled(() =>
            {
                Clear();
                BGRepoSerializer.Read(this, content);
            });
        }
    }
}
