/*
 * Stores a BGWithId component as its id through IdOf. An id resolves to the first component
 * BGWithId.GetAll returns for it, or to null when the id is empty or GetAll finds nothing.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A reference to the scene object that has a BGWithId component with the stored id</summary>
    [FieldDescriptor(Name = "referenceToUnityObject", Folder = "Reference", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerReferenceToUnityObject")]
    public class BGFieldReferenceToUnityObject : BGFieldReferenceA<BGWithId>
    {
        public BGFieldReferenceToUnityObject(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldReferenceToUnityObject(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override BGWithId FromStored(BGId value)
        {
            if (value.IsEmpty) return null;
            var all = BGWithId.GetAll(value);
            // When several objects share the id, only the first in GetAll's order is returned.
            return all.Count == 0 ? null : all[0];
        }

        protected override BGId ToStored(BGWithId value)
        {
            return IdOf(value);
        }
    }
}
