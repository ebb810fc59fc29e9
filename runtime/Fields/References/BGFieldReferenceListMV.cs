/*
 * Stores a list of BGWithId components as the list of their ids. ToStored drops nulls and repeated
 * ids. FromStored expands each id into every component that BGWithId.GetAll returns for it.
 * BGFieldConvert moves the id list to and from text.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>References to scene objects by a list of BGWithId ids; the value is every object with any of the ids</summary>
    [FieldDescriptor(Name = "referenceListMV", Folder = "Reference", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerReferenceListMV")]
    public class BGFieldReferenceListMV : BGFieldStoredA<List<BGWithId>, List<BGId>>
    {
        public BGFieldReferenceListMV(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldReferenceListMV(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override List<BGWithId> FromStored(List<BGId> value)
        {
            if (value == null) return null;
            var result = new List<BGWithId>();
            // One id can yield several components or none, so the result can be longer or shorter
            // than the id list.
            foreach (var id in value) result.AddRange(BGWithId.GetAll(id));
            return result;
        }

        protected override List<BGId> ToStored(List<BGWithId> value)
        {
            // A null list stays null instead of becoming empty, and FromStored maps null back to
            // null.
            if (value == null) return null;
            var result = new List<BGId>();
            foreach (var withId in value)
            {
                // Components that share an id store it once: [A with id X, B with id X, null]
                // becomes [X].
                if (withId != null && !result.Contains(withId.Id)) result.Add(withId.Id);
            }
            return result;
        }

        protected override string StoredToString(List<BGId> value)
        {
            return BGFieldConvert.ListToString(value);
        }

        protected override List<BGId> StoredFromString(string value)
        {
            return BGFieldConvert.ListFromString<BGId>(value);
        }

        protected override bool StoredEquals(List<BGId> oldValue, List<BGId> newValue)
        {
            return BGFieldConvert.ListEquals(oldValue, newValue);
        }
    }
}
