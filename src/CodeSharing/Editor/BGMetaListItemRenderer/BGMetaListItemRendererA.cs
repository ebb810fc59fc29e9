/*
 * Abstract starting point for a custom meta list renderer: it implements BGMetaListItemRendererI
 * but leaves RenderItem abstract, so a subclass has to draw each item itself.
 * BGMetaListItemRendererLoader creates such a renderer with Activator.CreateInstance only when it
 * finds exactly one implementation other than the coloring decorator. The subclass therefore needs
 * a public parameterless constructor, and adding a second custom implementation disables both of
 * them.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [BGDoc(@"
    You can [customize rendering of instances list]({{link:programming/editor}}#renderer).
    Rendering customization is ""All or nothing"". 
    If you decide to customize rendering you'll pretty much have to do **all** rendering instead of default [BGListViewMeta](~/api.chm?frames=false#!/api/BansheeGz.BGDatabase.Editor.BGListViewMeta.html) implementation.
    Ah, by the way, **listView leftovers** will also require customization, just because they appearance depends on cells appearance.
    
    Implementation is supposed to be a singleton. If you define more than one implementation then logic simply disables rendering customization (a bureaucratic error will be logged)
    
    The most simple way to start customize rendering is to inherit from `BGMetaListItemRendererA` (default implementation will then force rendering to use some kind of default algorithm, for example when rendering of instances and separators).
    ")]
    public abstract class BGMetaListItemRendererA : BGMetaListItemRendererI
    {
        /// <summary>
        /// Called for each list item with a context holding Meta and IsCurrent. The context's
        /// RenderDefault already makes the odd, even or selected style choice, so an override can
        /// call it and then draw on the rect it returns, as BGMetaListItemColoringDecorator does.
        /// </summary>
        [BGDoc(@"
    Render all the meta - start, middle and end.
    Rendering is derived from <BGListViewMeta>. Usually you render header ([`Meta.Model.IsSeparator`]({{link:programming/api}}BansheeGz.BGDatabase.BGMetaListViewItemModel.IsSeparator)), list of components with their photo and name and finally leftovers.
    **Rules**:
    - you need to signal renderer about current meta (selected) - see [`Current`](~/api.chm?frames=false#!/api/BansheeGz.BGDatabase.BGMetaListItemRendererContext.Current.html)
    - you need to correctly build separator - see [`Meta.Model.IsSeparator`]({{link:programming/api}}BansheeGz.BGDatabase.BGMetaListViewItemModel.IsSeparator)
    - you need to use correct style based on meta index ([`BGMetaEntityA.Index`]({{link:programming/api}}BansheeGz.BGDatabase.BGMetaEntityA.Index)):
    If it is __odd__ then you have to use [`BGStyle.Cell2`](~/api.chm?frames=false#!/api/BansheeGz.BGDatabase.Editor.BGStyle.Cell2.html) style,
    If it is __even__ then you need to be [`BGStyle.Cell`](~/api.chm?frames=false#!/api/BansheeGz.BGDatabase.Editor.BGStyle.Cell.html) style.
    Or __current__ - then use [`BGStyle.CellSelected`](~/api.chm?frames=false#!/api/BansheeGz.BGDatabase.Editor.BGStyle.CellSelected.html) style.
    ")]
        public abstract void RenderItem(BGMetaListItemRendererContext context);
    }
}
