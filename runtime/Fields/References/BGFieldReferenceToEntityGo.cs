/*
 * Resolves a stored BGWithId id to a BGEntityGo component. FromStored walks the components GetAll
 * returns for the id and takes the first one whose object also has a BGEntityGo. ToStored stores
 * the id that IdOf finds.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A reference to the BGEntityGo component of the scene object with the stored id (an older field type)</summary>
    [FieldDescriptor(Name = "referenceToEntityGo", Folder = "Reference", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerReferenceToEntityGo")]
    public class BGFieldReferenceToEntityGo : BGFieldReferenceA<BGEntityGo>
    {
        public BGFieldReferenceToEntityGo(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldReferenceToEntityGo(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override BGEntityGo FromStored(BGId value)
        {
            if (value.IsEmpty) return null;
            // Objects without a BGEntityGo are skipped, so the result is null only when none of
            // them has one.
            foreach (var withId in BGWithId.GetAll(value))
            {
                var entityGo = withId.GetComponent<BGEntityGo>();
                if (entityGo != null) return entityGo;
            }
            return null;
        }

        protected override BGId ToStored(BGEntityGo value)
        {
            return IdOf(value);
        }
    }
}
