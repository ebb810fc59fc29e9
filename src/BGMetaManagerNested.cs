/*
 * Editor handling for nested tables. It supplies their meta pane and entity chooser, and after the
 * meta tree is built it re-parents each nested table's root node under the node of its owner meta.
 * Nested tables get no standalone entity view, and GetEntityView always throws.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaManagerNested : BGMetaManagerA
    {
        public override string MetaTypeName => "Nested";
        public override string CanBeDeleted => "Yes (Nested)";

        public override BGPaneMeta GetMetaView(BGMetaEntity meta)
        {
            return new BGPaneNestedMeta((BGMetaNestedContract) meta);
        }

        public override void PostProcess(BGTreeViewMeta metaTree)
        {
            metaTree.ForEachRoot(node =>
            {
                // Only root nodes whose model is a nested meta are visited, and Parent becomes
                // whatever Find returns for the owner.
                node.Parent = metaTree.Find(entity => Equals(entity, ((BGMetaNestedContract) node.Model).Owner));
            }, node => node.Model is BGMetaNestedContract);
        }

        public override BGView GetEntityView(BGMetaEntity meta, BGEntityViewContext entityViewContext)
        {
            throw new NotImplementedException(
                "Can't create views for for 'Nested' type metas. Use BGMetaNested's GetNestedTableView instead");
        }

        public override EntityChoser GetEntityChoser(BGMetaEntity meta)
        {
            return new BGEntityNestedChoser(meta);
        }
    }
}
