/*
 * A key stores its table, taken from its first field, and a list of fields from that table. The
 * constructor checks the fields and then registers the key with the table, which rejects a name
 * already used there. Turning uniqueness on, or changing fields while unique, first scans every
 * row and throws on a repeat, leaving the key unchanged. Each successful change ends with a
 * structure change event, and deleting the key removes it from its table.
 */
using System.Collections.Generic;
using System.Linq;

namespace BansheeGz.BGDatabase
{
    /// <summary>A named key over one or more fields of a table; a unique key allows no two rows with the same values</summary>
    public class BGKey : BGMetaObject
    {
        private readonly BGMetaEntity meta;
        private readonly List<BGField> fields = new List<BGField>();
        private bool isUnique;

        public BGKey(string name, params BGField[] fields) : this(BGId.NewId, name, fields)
        {
        }

        public BGKey(BGId id, string name, params BGField[] fields) : base(id, name)
        {
            BGException.ThrowIf(fields == null || fields.Length == 0, "Key [{0}] needs at least one field", name);
            meta = fields[0].Meta;
            SetFields(fields);
            meta.AddKey(this);
        }

        public override BGRepo Repo
        {
            get { return meta.Repo; }
        }

        public BGMetaEntity Meta
        {
            get { return meta; }
        }

        public override string FullName
        {
            get { return meta.Name + "." + Name; }
        }

        public bool IsUnique
        {
            get { return isUnique; }
            set
            {
                if (isUnique == value) return;
                // Only switching on is checked; switching off always succeeds.
                if (value) CheckUnique(fields);
                isUnique = value;
                FireStructureChange();
            }
        }

        public List<BGField> FindFields()
        {
            // A copy, so callers can change the list without changing the key.
            return new List<BGField>(fields);
        }

        public void SetFields(IEnumerable<BGField> newFields)
        {
            var list = newFields.ToList();
            BGException.ThrowIf(list.Count == 0, "Key [{0}] needs at least one field", Name);
            // Every field is checked before anything changes, so a rejected list leaves the old
            // fields in place.
            foreach (var field in list)
            {
                BGException.ThrowIf(field.Meta != meta, "Field [{0}] is not a field of table [{1}]", field.FullName, meta.Name);
            }
            if (isUnique) CheckUnique(list);
            fields.Clear();
            fields.AddRange(list);
            FireStructureChange();
        }

        /// <summary>The key's settings, as the keys list shows them</summary>
        public virtual string ConfigToString()
        {
            return "Unique: " + isUnique;
        }

        /// <summary>Values of the key's fields were changed without events; keys keep no cached lookup here, so there is nothing to refresh</summary>
        public void MarkDirty()
        {
        }

        internal bool Uses(BGField field)
        {
            return fields.Contains(field);
        }

        private void CheckUnique(List<BGField> keyFields)
        {
            var values = new HashSet<string>();
            foreach (var entity in meta)
            {
                // The field texts are joined with a separator character so that split points
                // count: fields "a","bc" and fields "ab","c" give two different joined values.
                var value = string.Join("\u0001", keyFields.Select(field => field.ToString(entity.Index)));
                BGException.ThrowIf(!values.Add(value), "Key [{0}] can not be unique: more than one row of [{1}] has the values [{2}]", Name, meta.Name, value);
            }
        }

        protected override void CheckNewName(string newName)
        {
            // The key's own entry is excluded, so renaming a key to its current name passes.
            BGException.ThrowIf(meta.HasField(newName) || meta.HasKeyOrIndex(newName, this), "Table [{0}] already has a field, key or index [{1}]", meta.Name,
                newName);
        }

        protected override void OnDelete()
        {
            meta.RemoveKey(this);
        }
    }
}
