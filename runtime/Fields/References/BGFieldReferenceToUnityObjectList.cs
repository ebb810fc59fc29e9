/*
 * Stores one id for a list of BGWithId components and resolves that id to the whole list GetAll
 * returns, so every object with the id becomes part of the value.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A reference to all the scene objects that have a BGWithId component with the stored id</summary>
    [FieldDescriptor(Name = "referenceToUnityObjectList", Folder = "Reference", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerReferenceToUnityObjectList")]
    public class BGFieldReferenceToUnityObjectList : BGFieldReferenceA<List<BGWithId>>
    {
        public BGFieldReferenceToUnityObjectList(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldReferenceToUnityObjectList(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override List<BGWithId> FromStored(BGId value)
        {
            return value.IsEmpty ? null : BGWithId.GetAll(value);
        }

        protected override BGId ToStored(List<BGWithId> value)
        {
            // Only the first element's id is kept. For example, [A with id X, B with id Y] stores
            // X, and reading it back gives the components with X, without B.
            return value == null || value.Count == 0 ? BGId.Empty : IdOf(value[0]);
        }
    }
}
