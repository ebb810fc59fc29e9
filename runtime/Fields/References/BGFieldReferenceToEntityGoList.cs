/*
 * Maps one stored id to a list of BGEntityGo components. FromStored gathers every such component
 * on every object that GetAll returns for the id, while ToStored keeps only the id of the list's
 * first element.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A reference to the BGEntityGo components of all the scene objects with the stored id (an older field type)</summary>
    [FieldDescriptor(Name = "referenceToEntityGoList", Folder = "Reference", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerReferenceToEntityGoList")]
    public class BGFieldReferenceToEntityGoList : BGFieldReferenceA<List<BGEntityGo>>
    {
        public BGFieldReferenceToEntityGoList(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldReferenceToEntityGoList(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override List<BGEntityGo> FromStored(BGId value)
        {
            if (value.IsEmpty) return null;
            var result = new List<BGEntityGo>();
            // GetComponents returns every BGEntityGo on the object, so one object can add several
            // components and an object without any adds none.
            foreach (var withId in BGWithId.GetAll(value)) result.AddRange(withId.GetComponents<BGEntityGo>());
            return result;
        }

        protected override BGId ToStored(List<BGEntityGo> value)
        {
            // Only value[0] decides the id. A null or empty list stores the empty id, as does a
            // first entry whose object has no BGWithId.
            return value == null || value.Count == 0 ? BGId.Empty : IdOf(value[0]);
        }
    }
}
