/*
 * Grid view for a plain row table. New entities come straight from the meta; AddEntity gives them
 * a generated name, while NewEntity alone leaves the name as created.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTableRow : BGTableEntities
    {
        public BGTableRow(BGMetaEntity meta, BGEntityViewContext context) : this(meta, context, null)
        {
        }

        public BGTableRow(BGMetaEntity meta, BGEntityViewContext context, EditorWindow window) : base(meta, context, window)
        {
        }

        public override void AddEntity()
        {
            NewEntity().Name = BGEditorUtility.GenerateEntityName(Meta);
        }

        public override BGEntity NewEntity()
        {
            return Meta.NewEntity();
        }
    }
}
