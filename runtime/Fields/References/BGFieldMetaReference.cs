/*
 * Holds a reference to a table as a BGId. ToStored takes the table's Id, FromStored looks the id
 * up with Repo.GetMeta, and the id goes to and from text through BGId's ToString and Parse.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>References to tables, stored by the tables' ids</summary>
    [FieldDescriptor(Name = "metaReference", Folder = "Reference", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerMetaReference")]
    public class BGFieldMetaReference : BGFieldStoredA<BGMetaEntity, BGId>
    {
        public BGFieldMetaReference(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldMetaReference(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override BGMetaEntity FromStored(BGId value)
        {
            return value.IsEmpty ? null : Repo.GetMeta(value);
        }

        protected override BGId ToStored(BGMetaEntity value)
        {
            // A null table is stored as BGId.Empty, which FromStored maps back to null without a
            // lookup.
            return value?.Id ?? BGId.Empty;
        }

        protected override string StoredToString(BGId value)
        {
            // An empty id is written as null text rather than in its string form.
            return value.IsEmpty ? null : value.ToString();
        }

        protected override BGId StoredFromString(string value)
        {
            return BGId.Parse(value);
        }
    }
}
