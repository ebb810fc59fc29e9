/*
 * Adds a "Sort by relation" tool to a nested table's meta menu, which reorders entities by owner.
 * Entities without an owner come first, then groups ordered by owner index, with ties kept in
 * current index order. For example, e0 owned by 1, e1 with no owner and e2 owned by 0 become e1,
 * e2, e0.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGPaneNestedMeta : BGPaneEntityMeta
    {
        public BGPaneNestedMeta(BGMetaNestedContract meta) : base(meta)
        {
        }

        protected override void AddMetaTools(GenericMenu menu)
        {
            menu.AddItem(new GUIContent("Sort by relation"), false, Sort);
        }

        private void Sort()
        {
            var entities = Meta.FindEntities();
            var relation = ((BGMetaNestedContract) Meta).OwnerRelation;
            entities.Sort((e1, e2) =>
            {
                var g1 = relation[e1.Index];
                var g2 = relation[e2.Index];
                if (g1 == null && g2 == null) return e1.Index.CompareTo(e2.Index);
                if (g1 == null) return -1;
                if (g2 == null) return 1;
                return g1.Index == g2.Index
                    ? e1.Index.CompareTo(e2.Index)
                    : g1.Index.CompareTo(g2.Index);
            });
            // Positions below i are already final, so each swap moves the wanted entity into slot
            // i and sends the displaced one to a higher index.
            for (var i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                if (entity.Index != i) Meta.SwapEntities(entity.Index, i);
            }

            BGEditorUtility.ShowInfo("Sorted {0} entities", entities.Count);
        }
    }
}
