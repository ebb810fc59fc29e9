/*
 * Keeps one stored value per row in a list indexed by row, and derives each row's value from it
 * through the abstract FromStored and ToStored. Every write goes through SetStoredValue, which
 * skips equal values and otherwise fires the change event. Text conversion works on the stored
 * form, not on the derived value. OnRowAdded and OnRowsReordered keep the list in step with the
 * table's rows.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A field that stores something else than its value (an id, a path, an underlying number...) and makes the value from it.
    /// The stored values are what is saved, copied and cloned.
    /// </summary>
    public abstract class BGFieldStoredA<T, TStored> : BGField<T>, BGStorable<TStored>
    {
        /// <summary>
        /// Holds one entry per row, at the row's index; an index past the end throws, as it does
        /// for any List.
        /// </summary>
        private readonly List<TStored> stored = new List<TStored>();

        protected BGFieldStoredA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldStoredA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public override bool StoredValueIsTheSameAsValueType
        {
            get { return false; }
        }

        public override T this[int entityIndex]
        {
            get { return FromStored(stored[entityIndex]); }
            set { SetStoredValue(entityIndex, ToStored(value)); }
        }

        public TStored GetStoredValue(int entityIndex)
        {
            return stored[entityIndex];
        }

        public virtual void SetStoredValue(int entityIndex, TStored value)
        {
            // An equal value returns early, so setting the same value again fires no change event.
            if (StoredEquals(stored[entityIndex], value)) return;
            stored[entityIndex] = value;
            FireValueChanged(entityIndex);
        }

        public override void ClearValue(int entityIndex)
        {
            // Clearing writes default through SetStoredValue, so it fires a change unless the row
            // already held default.
            SetStoredValue(entityIndex, default);
        }

        public override string ToString(int entityIndex)
        {
            var value = stored[entityIndex];
            return value == null ? null : StoredToString(value);
        }

        public override void FromString(int entityIndex, string value)
        {
            SetStoredValue(entityIndex, value == null ? default : StoredFromString(value));
        }

        protected abstract T FromStored(TStored value);

        protected abstract TStored ToStored(T value);

        protected abstract string StoredToString(TStored value);

        protected abstract TStored StoredFromString(string value);

        /// <summary>Whether setting the new stored value changes nothing</summary>
        protected virtual bool StoredEquals(TStored oldValue, TStored newValue)
        {
            return EqualityComparer<TStored>.Default.Equals(oldValue, newValue);
        }

        protected override string ConvertToString(T value)
        {
            var storedValue = ToStored(value);
            return storedValue == null ? null : StoredToString(storedValue);
        }

        protected override T ConvertFromString(string value)
        {
            return FromStored(StoredFromString(value));
        }

        protected internal override void OnRowAdded()
        {
            // A new row gets the parsed DefaultValue, or default when DefaultValue is null or
            // empty.
            stored.Add(string.IsNullOrEmpty(DefaultValue) ? default : StoredFromString(DefaultValue));
        }

        protected internal override void OnRowsReordered(int[] order)
        {
            // order lists old indexes in their new order: old [a, b, c] with order [2, 0, 1]
            // becomes [c, a, b]. Copying the entries first means no read sees a slot that was
            // already overwritten.
            var old = stored.ToArray();
            stored.Clear();
            foreach (var index in order) stored.Add(old[index]);
        }
    }
}
