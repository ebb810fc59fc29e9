/*
 * Carries the item being drawn and its selection flag to a renderer, and offers RenderDefault,
 * which has the owning BGListViewMeta draw the row and returns the last layout rect.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [BGDoc(@"
    Contains context of rendering current list item. 
    
    Used as an argument for [`RenderItem`]({{link:programming/api}}BansheeGz.BGDatabase.Editor.BGMetaListItemRendererI.RenderItem) method of renderer", announce = true)]
    public class BGMetaListItemRendererContext
    {
        [BGDoc("Rendered meta item")]
        public BGMetaEntity Meta;

        [BGDoc(@"current <BGMetaEntity>")]
        public bool IsCurrent;

        private readonly BGListViewMeta listView;

        public BGMetaListItemRendererContext(BGListViewMeta list)
        {
            listView = list;
        }

        [BGDoc(@"Render list item using default implementation")]
        public Rect RenderDefault()
        {
            // Meta must be set before this call. Example: Index 3 is odd, so Cell2 is used, and
            // Index 4 is even, so Cell is used; IsCurrent overrides both with CellSelected.
            var defStyle = IsCurrent ? BGStyle.CellSelected : (Meta.Index & 1) == 0 ? BGStyle.Cell : BGStyle.Cell2;
            listView.ItemUi(Meta, defStyle, IsCurrent);
            return GUILayoutUtility.GetLastRect();
        }
    }
}
