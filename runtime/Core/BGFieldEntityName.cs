/*
 * Defines the row-name field. The one-argument constructor names it BGMetaEntity.NameName and
 * marks it System, and IsName accepts any field with the name-field contract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Row names: the system field "name" that every row table gets</summary>
    [FieldDescriptor(Name = "entityName", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerEntityName")]
    public class BGFieldEntityName : BGFieldEntityNameContract
    {
        public BGFieldEntityName(BGMetaEntity meta) : this(meta, BGId.NewId, BGMetaEntity.NameName)
        {
            System = true;
        }

        public BGFieldEntityName(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public static bool IsName(BGField field)
        {
            return field is BGFieldEntityNameContract;
        }
    }
}
