/*
 * Each field stores its values in row order, so every change to the row list is passed to the
 * fields as an order array: position i names the old row that becomes row i, and rows left out are
 * dropped. Delete, move, swap and sort all go through this, and a new field gets one OnRowAdded
 * per existing row. Lists keep the order, dictionaries give lookups by name and id, and each
 * change updates both. UniqueName and Singleton check the current rows before switching on and
 * then fire a structure change. Row changes fire their events through repo.Events.FireDataChange.
 * Keys and indexes share one list and are told apart by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A table: its fields (columns), rows (BGEntity), keys and indexes.
    /// Every field keeps one value per row, at the row's index; row operations keep the fields in step.
    /// </summary>
    public abstract partial class BGMetaEntity : BGMetaObject, BGIndexableI, IEnumerable<BGEntity>
    {
        /// <summary>Marks a table kind for the editor: its display name and its editor manager class</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class MetaDescriptor : BGAttributeWithManager
        {
            public bool SkipInList { get; set; }
        }

        /// <summary>Options for a new row; Created runs on the row before anyone is told about it</summary>
        public class NewEntityContext
        {
            public NewEntityContext(Action<BGEntity> created)
            {
                Created = created;
            }

            public Action<BGEntity> Created { get; }

            /// <summary>
            /// Set only by NewEntity(BGId) here; otherwise it keeps its default value, and
            /// NewEntity passes it to the BGEntity constructor either way.
            /// </summary>
            internal BGId Id { get; set; }
        }

        public const string NameName = "name";

        private readonly BGRepo repo;
        private readonly List<BGField> fields = new List<BGField>();
        /// <summary>
        /// Field lookups by name and by id; AddField, RemoveField and RenameField keep them
        /// matching fields.
        /// </summary>
        private readonly Dictionary<string, BGField> name2Field = new Dictionary<string, BGField>();
        private readonly Dictionary<BGId, BGField> id2Field = new Dictionary<BGId, BGField>();
        /// <summary>
        /// Rows in order: the row at position i has Index i, which NewEntity and Reorder keep true,
        /// and every field stores its values in this same order.
        /// </summary>
        private readonly List<BGEntity> entities = new List<BGEntity>();
        /// <summary>
        /// Holds only live rows: DeleteEntities drops the ids before the fields are told.
        /// </summary>
        private readonly Dictionary<BGId, BGEntity> id2Entity = new Dictionary<BGId, BGEntity>();
        /// <summary>
        /// Keys and indexes together; indexes are the BGIndex entries, and the key getters filter
        /// them out.
        /// </summary>
        private readonly List<BGKey> keys = new List<BGKey>();
        /// <summary>
        /// Per-row update handlers, created on first use. A row's entry is dropped when the row is
        /// deleted or its last handler is removed.
        /// </summary>
        private Dictionary<BGId, EventHandler<BGEventArgsEntityUpdated>> entityListeners;
        /// <summary>
        /// Create and CloneTo write these flags directly, so their setters' checks and events do
        /// not run then.
        /// </summary>
        private bool uniqueName;
        private bool singleton;
        private bool emptyName;
        private bool userDefinedReadonly;

        /// <summary>Creates a table with its name field</summary>
        protected BGMetaEntity(BGRepo repo, string name) : this(repo, BGId.NewId, name)
        {
            // The chained constructor runs first, so the table is already registered in the repo
            // when the name field is made.
            new BGFieldEntityName(this);
        }

        /// <summary>Creates a bare table (no fields): for loading and cloning</summary>
        protected BGMetaEntity(BGRepo repo, BGId id, string name) : this(repo, id, name, true)
        {
        }

        /// <summary>
        /// With register false, the table is not added to the repo; a null repo throws before
        /// anything else.
        /// </summary>
        internal BGMetaEntity(BGRepo repo, BGId id, string name, bool register) : base(id, name)
        {
            this.repo = repo ?? throw new BGException("Table [{0}] needs a repo", name);
            if (register) repo.AddMeta(this);
        }

        public static List<Type> MetaTypes
        {
            // Found anew on each read: every public subtype of BGMetaEntity.
            get { return BGUtil.GetAllSubTypes(typeof(BGMetaEntity), type => type.IsPublic); }
        }

        public override BGRepo Repo
        {
            get { return repo; }
        }

        public override string FullName
        {
            get { return Name; }
        }

        public string DisplayName
        {
            // The Name from the kind's MetaDescriptor, falling back to the class name when there
            // is no attribute or it has no name.
            get { return BGUtil.GetAttribute<MetaDescriptor>(GetType(), true)?.Name ?? GetType().Name; }
        }

        public int Index
        {
            // Not stored; the repo is asked on each read.
            get { return repo.IndexOf(this); }
        }

        /// <summary>Whether the table manages its rows by itself (the editor can not add or delete them)</summary>
        public virtual bool IsManagingItsOwnEntities
        {
            get { return false; }
        }

        public bool UniqueName
        {
            get { return uniqueName; }
            set
            {
                if (uniqueName == value) return;
                // Only switching on is checked, against the names the rows have now; switching off
                // always succeeds.
                if (value) CheckNamesAreUnique();
                uniqueName = value;
                FireStructureChange();
            }
        }

        public bool Singleton
        {
            get { return singleton; }
            set
            {
                if (singleton == value) return;
                // Switching on fails with two or more rows; zero or one row is allowed, and
                // switching off is never checked.
                BGException.ThrowIf(value && entities.Count > 1, "Table [{0}] has {1} rows, a singleton table can have one row at most", Name, entities.Count);
                singleton = value;
                FireStructureChange();
            }
        }

        public bool EmptyName
        {
            get { return emptyName; }
            set { ChangeSetting(ref emptyName, value); }
        }

        public bool UserDefinedReadonly
        {
            get { return userDefinedReadonly; }
            set { ChangeSetting(ref userDefinedReadonly, value); }
        }

        /// <summary>Class name of the runtime model for this table's rows (used by code generation)</summary>
        public string ControllerType { get; set; }

        /// <summary>Whether this is a localization table (localization tables come with the localization addon)</summary>
        public virtual bool IsLocalization()
        {
            return false;
        }

        //================================ events
        public event EventHandler<BGEventArgsAnyEntity> AnyEntityAdded;

        public event EventHandler<BGEventArgsAnyEntity> AnyEntityDeleted;

        public event EventHandler<BGEventArgsAnyEntity> AnyEntityUpdated;

        public event EventHandler<BGEventArgsEntitiesOrder> EntitiesOrderChanged;

        public void AddEntityUpdatedListener(BGId entityId, EventHandler<BGEventArgsEntityUpdated> listener)
        {
            // current is null for a new id, and null plus a handler is that handler.
            if (entityListeners == null) entityListeners = new Dictionary<BGId, EventHandler<BGEventArgsEntityUpdated>>();
            entityListeners.TryGetValue(entityId, out var current);
            entityListeners[entityId] = current + listener;
        }

        public void RemoveEntityUpdatedListener(BGId entityId, EventHandler<BGEventArgsEntityUpdated> listener)
        {
            if (entityListeners == null || !entityListeners.TryGetValue(entityId, out var current)) return;
            current -= listener;
            // Subtracting the last handler leaves null, and the entry is removed so the dictionary
            // keeps no empty ids.
            if (current == null) entityListeners.Remove(entityId);
            else entityListeners[entityId] = current;
        }

        internal void InvokeEntityUpdated(BGEntity entity)
        {
            // The table-wide event runs before the row's own listeners. Unlike the add, delete and
            // order events, these are invoked at once rather than through
            // repo.Events.FireDataChange.
            AnyEntityUpdated?.Invoke(this, new BGEventArgsAnyEntity(entity));
            if (entityListeners != null && entityListeners.TryGetValue(entity.Id, out var listener)) listener(this, new BGEventArgsEntityUpdated(entity));
        }

        //================================ fields
        public BGFieldEntityNameContract NameField
        {
            // Searched on each read: the first field of the name kind, or null if the table has
            // none.
            get { return (BGFieldEntityNameContract)fields.Find(field => field is BGFieldEntityNameContract); }
        }

        public int CountFields
        {
            get { return fields.Count; }
        }

        public BGField GetField(string name, bool throwIfMissing = true)
        {
            // A null name is tested first because Dictionary throws on a null key; it then counts
            // as missing.
            if (name != null && name2Field.TryGetValue(name, out var field)) return field;
            if (throwIfMissing) throw new BGException("Table [{0}] has no field [{1}]", Name, name);
            return null;
        }

        public BGField GetField(BGId id, bool throwIfMissing = true)
        {
            if (id2Field.TryGetValue(id, out var field)) return field;
            if (throwIfMissing) throw new BGException("Table [{0}] has no field with id [{1}]", Name, id);
            return null;
        }

        public BGField GetField(int index)
        {
            return fields[index];
        }

        public int GetFieldIndex(BGId id)
        {
            // Gives -1 when no field has the id.
            return fields.FindIndex(field => field.Id == id);
        }

        public bool HasField(string name)
        {
            return name != null && name2Field.ContainsKey(name);
        }

        public bool HasField(BGId id)
        {
            return id2Field.ContainsKey(id);
        }

        public void ForEachField(Action<BGField> action, Predicate<BGField> filter = null)
        {
            // Loops over a copy, so the action may add or delete fields without breaking the loop.
            foreach (var field in fields.ToArray())
            {
                if (filter == null || filter(field)) action(field);
            }
        }

        public List<BGField> FindFields(List<BGField> result = null, Predicate<BGField> filter = null)
        {
            result = result ?? new List<BGField>();
            // A passed-in list is cleared first, so it ends up holding only this call's matches.
            result.Clear();
            foreach (var field in fields)
            {
                if (filter == null || filter(field)) result.Add(field);
            }
            return result;
        }

        public BGField FindField(Predicate<BGField> match)
        {
            return fields.Find(match);
        }

        /// <summary>Throws if a new field, key or index can not use the name</summary>
        public void CheckFieldName(string name)
        {
            // CheckName gives an error text or null. Fields, keys and indexes share one set of
            // names, so each of the three checks can throw.
            var error = BGMetaObject.CheckName(name);
            if (error != null) throw new BGException(error);
            BGException.ThrowIf(HasField(name), "Table [{0}] already has a field [{1}]", Name, name);
            BGException.ThrowIf(HasKeyOrIndex(name, null), "Table [{0}] already has a key or an index [{1}]", Name, name);
        }

        public void SwapFields(int index1, int index2)
        {
            // Only the field order changes; row values move with their fields, so no data is
            // touched.
            if (index1 == index2) return;
            var field = fields[index1];
            fields[index1] = fields[index2];
            fields[index2] = field;
            FireStructureChange();
        }

        internal void AddField(BGField field)
        {
            // Name and id are both checked before any collection changes, so a rejected field
            // leaves the table as it was.
            CheckFieldName(field.Name);
            BGException.ThrowIf(id2Field.ContainsKey(field.Id), "Table [{0}] already has a field with id [{1}]", Name, field.Id);
            fields.Add(field);
            name2Field.Add(field.Name, field);
            id2Field.Add(field.Id, field);
            // A field added to a table that has rows gets one OnRowAdded per row, so its value
            // count matches: with 3 rows it is called 3 times.
            for (var i = 0; i < entities.Count; i++) field.OnRowAdded();
            FireStructureChange();
        }

        internal void RemoveField(BGField field)
        {
            fields.Remove(field);
            name2Field.Remove(field.Name);
            id2Field.Remove(field.Id);
            // A copy is iterated because BGKey.OnDelete removes the key from keys. Every key or
            // index over the removed field is deleted.
            foreach (var key in keys.ToArray())
            {
                if (key.Uses(field)) key.Delete();
            }
        }

        internal void RenameField(BGField field, string oldName)
        {
            // Called after the field already has its new name; Add throws if that name is already
            // in the lookup.
            name2Field.Remove(oldName);
            name2Field.Add(field.Name, field);
        }

        internal int IndexOf(BGField field)
        {
            return fields.IndexOf(field);
        }

        //================================ rows
        public int CountEntities
        {
            get { return entities.Count; }
        }

        public BGEntity this[int index]
        {
            get { return entities[index]; }
        }

        public BGEntity this[BGId id]
        {
            get { return GetEntity(id); }
        }

        public BGEntity GetEntity(int index)
        {
            return entities[index];
        }

        public BGEntity GetEntity(BGId id)
        {
            // Null for an unknown id, where GetField throws by default.
            return id2Entity.TryGetValue(id, out var entity) ? entity : null;
        }

        public BGEntity GetEntity(string name)
        {
            // A linear scan: with duplicate names the earliest row wins, and a null name matches a
            // row whose name is null.
            foreach (var entity in entities)
            {
                if (string.Equals(entity.Name, name)) return entity;
            }
            return null;
        }

        public bool HasEntity(BGId id)
        {
            return id2Entity.ContainsKey(id);
        }

        public BGEntity NewEntity()
        {
            return NewEntity(new NewEntityContext(null));
        }

        public BGEntity NewEntity(BGId id)
        {
            return NewEntity(new NewEntityContext(null) { Id = id });
        }

        public BGEntity NewEntity(NewEntityContext context)
        {
            // A singleton table accepts a first row only.
            BGException.ThrowIf(singleton && entities.Count > 0, "Table [{0}] is a singleton and already has a row", Name);
            var entity = new BGEntity(this, context.Id);
            BGException.ThrowIf(id2Entity.ContainsKey(entity.Id), "Table [{0}] already has a row with id [{1}]", Name, entity.Id);
            // The row goes last, so its Index is the old count: the 5th row of a table with 4 rows
            // gets 4.
            entity.Index = entities.Count;
            entities.Add(entity);
            id2Entity.Add(entity.Id, entity);
            for (var i = 0; i < fields.Count; i++)
            {
                try
                {
                    fields[i].OnRowAdded();
                }
                catch
                {
                    // the row fails whole: the fields that took it drop it again
                    entities.RemoveAt(entity.Index);
                    id2Entity.Remove(entity.Id);
                    // The failed row was last, so the remaining rows keep their positions, and an
                    // identity order one shorter makes each field that took the row drop its last
                    // value. With 4 old rows and field 2 failing, fields 0 and 1 get [0,1,2,3],
                    // and field 2 onward never had the row.
                    var order = new int[entities.Count];
                    for (var j = 0; j < order.Length; j++) order[j] = j;
                    for (var j = 0; j < i; j++) fields[j].OnRowsReordered(order);
                    throw;
                }
            }
            // Created runs on the complete row before AnyEntityAdded is raised through
            // repo.Events.
            context.Created?.Invoke(entity);
            repo.Events.FireDataChange(() => AnyEntityAdded?.Invoke(this, new BGEventArgsAnyEntity(entity)));
            return entity;
        }

        public void ForEachEntity(Action<BGEntity> action, Predicate<BGEntity> filter = null)
        {
            foreach (var entity in entities.ToArray())
            {
                // The loop runs over a copy, so rows deleted by an earlier action in the same loop
                // are skipped.
                if (entity.IsDeleted) continue;
                if (filter == null || filter(entity)) action(entity);
            }
        }

        /// <summary>
        /// Unlike FindFields, the filter comes first; a passed-in list is cleared before use.
        /// </summary>
        public List<BGEntity> FindEntities(Predicate<BGEntity> filter = null, List<BGEntity> result = null)
        {
            result = result ?? new List<BGEntity>();
            result.Clear();
            foreach (var entity in entities)
            {
                if (filter == null || filter(entity)) result.Add(entity);
            }
            return result;
        }

        public List<BGEntity> EntitiesToList(List<BGEntity> result = null)
        {
            return FindEntities(null, result);
        }

        public int FindEntityIndex(Predicate<BGEntity> match)
        {
            return entities.FindIndex(match);
        }

        public IEnumerator<BGEntity> GetEnumerator()
        {
            // The live list: changing rows while enumerating makes the List enumerator throw.
            return entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Deletes the rows; every field of the repo is told so that references to them are cleared
        /// (or, as a relation chooses, the rows that refer to them are deleted as well)
        /// </summary>
        public void DeleteEntities(ICollection<BGEntity> toDelete)
        {
            var deleted = new List<BGEntity>();
            foreach (var entity in toDelete)
            {
                // Nulls, rows of other tables, rows already deleted and repeats are dropped; if
                // none remain, nothing happens.
                if (entity != null && entity.Meta == this && !entity.IsDeleted && !deleted.Contains(entity)) deleted.Add(entity);
            }
            if (deleted.Count == 0) return;

            foreach (var entity in deleted) entity.IsDeleted = true;
            // Flagging first lets this loop keep only survivors: deleting rows 1 and 3 of 5 gives
            // [0,2,4], and after Reorder those rows are 0, 1 and 2 in every field.
            var order = new List<int>(entities.Count - deleted.Count);
            for (var i = 0; i < entities.Count; i++)
            {
                if (!entities[i].IsDeleted) order.Add(i);
            }
            // Ids are removed before the fields hear of the deletion, so lookups during it no
            // longer find these rows.
            foreach (var entity in deleted) id2Entity.Remove(entity.Id);
            Reorder(order.ToArray());

            // Runs after the rows are reordered and reaches every field in the repo, not only this
            // table's.
            repo.ForEachField(field => field.OnEntitiesDeleted(this, deleted));

            foreach (var entity in deleted)
            {
                // One event per deleted row. Each iteration captures its own entity, so a deferred
                // invoke still gets the right row. The row's own listeners are dropped after its
                // event is handed to FireDataChange.
                repo.Events.FireDataChange(() => AnyEntityDeleted?.Invoke(this, new BGEventArgsAnyEntity(entity)));
                entityListeners?.Remove(entity.Id);
            }
        }

        /// <summary>Moves count rows starting at from, so that the first of them ends up at index to</summary>
        public void MoveEntities(int from, int to, int count)
        {
            // Both the moved block and its target range must fit; to is where the first moved row
            // ends up.
            BGException.ThrowIf(count < 1 || from < 0 || from + count > entities.Count || to < 0 || to + count > entities.Count,
                "Can not move {0} rows from {1} to {2}: table [{3}] has {4} rows", count, from, to, Name, entities.Count);
            if (from == to) return;
            // Example: with 5 rows, from 1, count 2 and to 3, the other rows give [0,3,4].
            // Inserting 1 at 3 and 2 at 4 gives [0,3,4,1,2], so old rows 1 and 2 become rows 3 and
            // 4.
            var order = new List<int>(entities.Count);
            for (var i = 0; i < entities.Count; i++)
            {
                if (i < from || i >= from + count) order.Add(i);
            }
            for (var i = 0; i < count; i++) order.Insert(to + i, from + i);
            ReorderAndFire(order.ToArray());
        }

        public void SwapEntities(int index1, int index2)
        {
            if (index1 == index2) return;
            // An identity order with the two positions exchanged; an out-of-range index throws
            // from the array.
            var order = new int[entities.Count];
            for (var i = 0; i < order.Length; i++) order[i] = i;
            order[index1] = index2;
            order[index2] = index1;
            ReorderAndFire(order);
        }

        /// <summary>Stable sort of the rows</summary>
        public void SortEntities(Comparison<BGEntity> comparison)
        {
            var order = new List<int>(entities.Count);
            for (var i = 0; i < entities.Count; i++) order.Add(i);
            order.Sort((a, b) =>
            {
                var result = comparison(entities[a], entities[b]);
                // List.Sort is not stable, so ties fall back to the old index, which keeps equal
                // rows in their old order. The comparison reads the rows before any of them move.
                return result != 0 ? result : a.CompareTo(b);
            });
            ReorderAndFire(order.ToArray());
        }

        private void ReorderAndFire(int[] order)
        {
            Reorder(order);
            // Fields are reordered before the event fires, so handlers see rows and values in the
            // new order.
            repo.Events.FireDataChange(() => EntitiesOrderChanged?.Invoke(this, new BGEventArgsEntitiesOrder(this)));
        }

        /// <summary>Row i becomes the old row order[i]; rows left out are gone</summary>
        private void Reorder(int[] order)
        {
            // The old rows are copied first because the list is cleared and rebuilt. Entries of
            // order are old indexes, and the fields get the same array after the rows, so a
            // shorter array drops the rows left out.
            var old = entities.ToArray();
            entities.Clear();
            for (var i = 0; i < order.Length; i++)
            {
                var entity = old[order[i]];
                entity.Index = i;
                entities.Add(entity);
            }
            foreach (var field in fields) field.OnRowsReordered(order);
        }

        //================================ names of rows
        internal void CheckEntityName(BGEntity entity, string name)
        {
            // Nothing is checked unless unique names are on, and null or empty names never clash.
            // The row itself is skipped, so setting a row's current name again passes.
            if (!uniqueName || string.IsNullOrEmpty(name)) return;
            foreach (var other in entities)
            {
                BGException.ThrowIf(other != entity && string.Equals(other.Name, name), "Table [{0}] requires unique row names, and [{1}] is already used", Name, name);
            }
        }

        private void CheckNamesAreUnique()
        {
            var names = new HashSet<string>();
            foreach (var entity in entities)
            {
                var name = entity.Name;
                // Unnamed rows are skipped here too, so many empty names do not count as repeats.
                if (string.IsNullOrEmpty(name)) continue;
                BGException.ThrowIf(!names.Add(name), "Table [{0}] has more than one row named [{1}]", Name, name);
            }
        }

        //================================ keys and indexes
        public int CountKeys
        {
            // Both counts filter the shared list on each read.
            get { return keys.FindAll(key => !(key is BGIndex)).Count; }
        }

        public int CountIndexes
        {
            get { return keys.FindAll(key => key is BGIndex).Count; }
        }

        public List<BGKey> FindKeys()
        {
            return keys.FindAll(key => !(key is BGIndex));
        }

        public List<BGIndex> FindIndexes()
        {
            return keys.FindAll(key => key is BGIndex).ConvertAll(key => (BGIndex)key);
        }

        public BGKey GetKey(int index)
        {
            // The index counts keys only; indexes are left out.
            return FindKeys()[index];
        }

        public BGKey GetKey(string name, bool throwIfMissing = true)
        {
            // Names are compared exactly, including case.
            var key = keys.Find(k => !(k is BGIndex) && k.Name == name);
            BGException.ThrowIf(key == null && throwIfMissing, "Table [{0}] has no key [{1}]", Name, name);
            return key;
        }

        public BGIndex GetIndex(string name, bool throwIfMissing = true)
        {
            var index = (BGIndex)keys.Find(k => k is BGIndex && k.Name == name);
            BGException.ThrowIf(index == null && throwIfMissing, "Table [{0}] has no index [{1}]", Name, name);
            return index;
        }

        public void ForEachKey(Action<BGKey> action)
        {
            foreach (var key in FindKeys()) action(key);
        }

        public void ForEachIndex(Action<BGIndex> action)
        {
            foreach (var index in FindIndexes()) action(index);
        }

        public bool HasKey(string name)
        {
            return GetKey(name, false) != null;
        }

        public bool HasIndex(string name)
        {
            return GetIndex(name, false) != null;
        }

        internal void AddKey(BGKey key)
        {
            // A key's name may not match any field, key or index, so one name can not serve two of
            // them.
            BGException.ThrowIf(HasField(key.Name) || keys.Exists(k => k.Name == key.Name), "Table [{0}] already has a field, key or index [{1}]", Name, key.Name);
            keys.Add(key);
            FireStructureChange();
        }

        internal void RemoveKey(BGKey key)
        {
            keys.Remove(key);
        }

        internal bool HasKeyOrIndex(string name, BGKey except)
        {
            // except leaves out the key being renamed, so its current name does not clash with
            // itself.
            return keys.Exists(k => k != except && k.Name == name);
        }

        //================================ relations
        /// <summary>Relations (in any table) that point to this table; null if there are none</summary>
        public List<BGAbstractRelationI> RelationsInboundNullable
        {
            get
            {
                List<BGAbstractRelationI> result = null;
                // Scans every field of the repo on each read; the list is made only when the first
                // match is found.
                repo.ForEachField(field =>
                {
                    if (!(field is BGAbstractRelationI relation) || !BGRelations.PointsTo(field, this)) return;
                    (result ?? (result = new List<BGAbstractRelationI>())).Add(relation);
                });
                return result;
            }
        }

        //================================ whole table
        /// <summary>A free table name: this name with a number</summary>
        public string DuplicateMetaName()
        {
            // Tries Name1, Name2 and so on, skipping names of tables and views: if Items1 is
            // taken, the result is Items2.
            for (var i = 1;; i++)
            {
                var name = Name + i;
                if (!repo.HasMeta(name) && repo.GetView(name) == null) return name;
            }
        }

        /// <summary>Table settings as text, null if the table kind has none</summary>
        public virtual string ConfigToString()
        {
            return null;
        }

        public virtual void ConfigFromString(string config)
        {
        }

        public byte[] ConfigToBytes()
        {
            return BGUtf8.ToBytes(ConfigToString());
        }

        public void ConfigFromBytes(ArraySegment<byte> config)
        {
            var text = BGUtf8.ToText(config);
            // Null text is not passed to ConfigFromString; empty text is.
            if (text != null) ConfigFromString(text);
        }

        /// <summary>Creates a table of the given kind (class name) with a bare structure: for loading and cloning</summary>
        public static BGMetaEntity Create(BGRepo repo, string typeName, BGId id, string name, string config, bool system = false, string addon = null,
            bool uniqueName = false, bool singleton = false, bool emptyName = false)
        {
            var type = BGUtil.GetType(typeName);
            // The kind is found by class name and must derive from BGMetaEntity, or this throws.
            BGException.ThrowIf(type == null || !typeof(BGMetaEntity).IsAssignableFrom(type), "Can not create table [{0}]: unknown table type [{1}]", name, typeName);
            var meta = BGUtil.Create<BGMetaEntity>(type, true, repo, id, name);
            // Config is applied only when it is non-empty, and before the flags are written.
            if (!string.IsNullOrEmpty(config)) meta.ConfigFromString(config);
            meta.System = system;
            meta.Addon = addon;
            meta.uniqueName = uniqueName;
            meta.singleton = singleton;
            meta.emptyName = emptyName;
            return meta;
        }

        public static BGMetaEntity Create(BGRepo repo, string typeName, BGId id, string name, ArraySegment<byte> config, bool system = false, string addon = null,
            bool uniqueName = false, bool singleton = false, bool emptyName = false)
        {
            // Same as the text form, with the config bytes decoded first.
            return Create(repo, typeName, id, name, BGUtf8.ToText(config), system, addon, uniqueName, singleton, emptyName);
        }

        /// <summary>Copies this table to another repo (same ids): structure, and the rows if withData</summary>
        public BGMetaEntity CloneTo(BGRepo targetRepo, Predicate<BGEntity> entityFilter = null, Predicate<BGField> fieldFilter = null, bool withData = false)
        {
            return CloneTo(new BGCloneContextMeta(targetRepo) { EntityFilter = entityFilter, FieldFilter = fieldFilter, WithData = withData });
        }

        public BGMetaEntity CloneTo(BGCloneContextMeta context)
        {
            var target = context.TargetMeta;
            if (target == null)
            {
                target = context.Repo.GetMeta(Id);
                if (target == null)
                {
                    target = Create(context.Repo, GetType().FullName, Id, Name, context.CustomConfig == null ? ConfigToString() : null, System, Addon,
                        uniqueName, singleton, emptyName);
                }
            }
            if (context.CustomConfig != null) target.ConfigFromBytes(new ArraySegment<byte>(context.CustomConfig));
            target.Comment = Comment;
            target.userDefinedReadonly = userDefinedReadonly;
            target.ControllerType = ControllerType;

            var copied = new List<BGField>();
            foreach (var field in fields)
            {
                if (context.FieldFilter != null && !context.FieldFilter(field)) continue;
                // A target field with the same id is reused, else the field is cloned; fields left
                // out by the filter are neither created nor copied.
                copied.Add(target.GetField(field.Id, false) ?? field.CloneTo(target, false));
            }
            if (!context.WithData) return target;

            foreach (var entity in entities)
            {
                if (context.EntityFilter != null && !context.EntityFilter(entity)) continue;
                // Rows match by id: an existing target row is overwritten field by field, else a
                // row with the same id is added. Values are copied from the source field with the
                // same id, from the source row's index to the target row's index.
                var targetEntity = target.GetEntity(entity.Id) ?? target.NewEntity(entity.Id);
                foreach (var targetField in copied)
                {
                    targetField.CopyValue(GetField(targetField.Id), entity.Index, targetEntity.Index);
                }
            }
            return target;
        }

        protected override void CheckNewName(string newName)
        {
            // The repo decides whether the table name is free.
            repo.ErrorIfMetaNameIsNotUnique(newName);
        }

        protected override void OnNameChanged(string oldName)
        {
            repo.RenameMeta(this, oldName);
        }

        protected override void OnDelete()
        {
            // Fields are deleted over a copy. Rows are only flagged as deleted, with no delete
            // events or field notices here, and the repo drops the table last.
            foreach (var field in fields.ToArray()) field.Delete();
            foreach (var entity in entities) entity.IsDeleted = true;
            repo.RemoveMeta(this);
        }
    }
}
