/*
 * Lists meta entities for the meta coloring tab and overlays each row with the color texture
 * produced by the active list item renderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringMetaList : BGListView<BGMetaEntity>
    {
        private readonly List<BGMetaEntity> currentMetas = new List<BGMetaEntity>();
        public BGColoringMetaList() : base(Resources.MetaEntities, null)
        {
            // Metas returns the same currentMetas instance on every call rather than a new list.
            Provider = Metas;
        }

        protected override void ItemUi(BGMetaEntity item, GUIStyle guiStyle, bool isCurrent)
        {
            base.ItemUi(item, guiStyle, isCurrent);
            if (!BGEditorUtility.EventIsRepaint) return;
            var metaListItemColoringDecorator = BGMetaListItemRendererLoader.Get() as BGMetaListItemColoringDecorator;
            // Overlays appear only when the loaded renderer is the coloring decorator; with any
            // other renderer, rows stay as the base list draws them.
            if (metaListItemColoringDecorator==null) return;
            var texture2D = metaListItemColoringDecorator.GetTexture(item.Index, item.Id, false);
            if (texture2D==null) return;
            var lastRect = GUILayoutUtility.GetLastRect();
            GUI.DrawTexture(new Rect(lastRect.xMax - BGEditorUtility.MinRowHeight, lastRect.y,
                BGEditorUtility.MinRowHeight, BGEditorUtility.MinRowHeight), texture2D, ScaleMode.StretchToFill);
        }


        private List<BGMetaEntity> Metas()
        {
            // Nested contract metas are left out, and the rest are sorted ordinally, so uppercase
            // names come before lowercase ones (for example "Zone" before "apple").
            BGRepo.I.FindMetas(currentMetas, fm => !(fm is BGMetaNestedContract));
                currentMetas.Sort((b, c) => string.Compare(b.Name, c.Name, StringComparison.Ordinal));
            return currentMetas;
        }
        
    }
}
