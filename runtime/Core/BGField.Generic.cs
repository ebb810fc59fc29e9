/*
 * Stores one value of type T per row, in a list indexed like the table's rows. The table calls
 * OnRowAdded and OnRowsReordered to keep the list in step. The object and text members all go
 * through the indexer, whose setter raises a value change only when the value differs. Subclasses
 * supply only the text conversion pair.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A field with values of type T, one per row. A field type adds its constructors and the conversion of a value to and from text
    /// (FromString(ToString(x)) must give x back): that is all the saving, loading, copying and cloning need.
    /// </summary>
    public abstract class BGField<T> : BGField, BGFieldContract<T>
    {
        private readonly List<T> values = new List<T>();

        protected BGField(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGField(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public override Type ValueType
        {
            get { return typeof(T); }
        }

        public virtual T this[int entityIndex]
        {
            get { return values[entityIndex]; }
            set
            {
                // Writing a value equal to the stored one fires no event.
                if (EqualityComparer<T>.Default.Equals(values[entityIndex], value)) return;
                values[entityIndex] = value;
                FireValueChanged(entityIndex);
            }
        }

        public override object GetValue(int entityIndex)
        {
            return this[entityIndex];
        }

        public override void SetValue(int entityIndex, object value)
        {
            // Null becomes default(T), for example 0 for an int field. Any other value must
            // already be a T, or the cast throws.
            this[entityIndex] = value == null ? default : (T)value;
        }

        public override void ClearValue(int entityIndex)
        {
            this[entityIndex] = default;
        }

        public override string ToString(int entityIndex)
        {
            var value = this[entityIndex];
            return value == null ? null : ConvertToString(value);
        }

        public override void FromString(int entityIndex, string value)
        {
            this[entityIndex] = value == null ? default : ConvertFromString(value);
        }

        protected abstract string ConvertToString(T value);

        protected abstract T ConvertFromString(string value);

        protected internal override void OnRowAdded()
        {
            // A new row starts with the parsed DefaultValue, or default(T) when that text is null
            // or empty.
            values.Add(string.IsNullOrEmpty(DefaultValue) ? default : ConvertFromString(DefaultValue));
        }

        protected internal override void OnRowsReordered(int[] order)
        {
            // Rebuilds the list from a copy. With order {2, 0}, row 0 gets old row 2, row 1 gets
            // old row 0, and old row 1 is dropped.
            var old = values.ToArray();
            values.Clear();
            foreach (var index in order) values.Add(old[index]);
        }
    }
}
