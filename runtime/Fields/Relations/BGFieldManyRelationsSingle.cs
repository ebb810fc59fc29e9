/*
 * Registers the "manyRelationsSingle" field type: a relation to one row of any of several tables.
 * Both constructors pass their arguments unchanged to BGFieldManyRelationsSingleContract, which
 * does all the work.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to one row of any of several tables</summary>
    [FieldDescriptor(Name = "manyRelationsSingle", Folder = "Relation", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerManyRelationsSingle")]
    public class BGFieldManyRelationsSingle : BGFieldManyRelationsSingleContract
    {
        public BGFieldManyRelationsSingle(BGMetaEntity meta, string name, List<BGMetaEntity> relatedMetas) : base(meta, name, relatedMetas)
        {
        }

        public BGFieldManyRelationsSingle(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
