/*
 * Draws a solid color overlay on each meta row in the editor list. RenderItem lets the default
 * renderer lay out and draw the row, then, on repaint events with coloring enabled, stretches a
 * cached 1x1 texture over the row rect. GetTexture returns null when the meta has no color
 * setting, when its mode is NoColor, or when the row is current and coloring of the selected meta
 * is off. Textures are cached in an array indexed by meta index, and the whole array is rebuilt
 * whenever the meta count changes or a cached entry is missing or has an outdated color.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [BGDoc(@"
    `BGMetaListItemColoringDecorator` is a default implementation of [`BGMetaListItemRendererI`]({{link:programming/editor}}#biz-ui) interface which renders meta list item using meta style or coloring.
    ")]
    public class BGMetaListItemColoringDecorator : BGMetaListItemRendererI
    {
        /// <summary>
        /// Slot i holds the texture and the color it was made from for meta index i; the slot stays
        /// null for a meta without a coloring setting.
        /// </summary>
        private Tuple<Texture2D, Color>[] textures = Array.Empty<Tuple<Texture2D,Color>>();

        public void RenderItem(BGMetaListItemRendererContext context)
        {
            Rect rect = context.RenderDefault();
            // Layout happens on every event through RenderDefault, but the overlay is drawn only
            // in the repaint pass.
            if (!BGEditorUtility.EventIsRepaint) return;
            if (!BGColoringSettings.Enabled) return;
            Texture2D texture = GetTexture(context.Meta.Index, context.Meta.Id, context.IsCurrent);
            if (texture != null) GUI.DrawTexture(rect, texture, ScaleMode.StretchToFill);
        }

        public Texture2D GetTexture(int metaIndex, BGId metaId, bool isCurrent)
        {
            var settings = BGColoringSettings.Model.GetMetaSetting(metaId);
            
            //no coloring, no texture
            if (settings == null || settings.Mode == BGColoringModelMeta.BGColoringModeEnum.NoColor) return null;
            //no coloring for current meta, no texture (can't use default GUIStyle for rendering current meta and anything else as we need to rotate, so, we switched of coloring completely)
            if (isCurrent && !BGColoringSettings.Model.ApplyToSelectedMeta) return null;
            
            //reset cache
            if (BGRepo.I.CountMeta != textures.Length) ClearCache();

            //get it
            var textureAndColor = textures[metaIndex];

            //check color was not changed - and update it if so
            if (textureAndColor == null || textureAndColor.Item1 == null || textureAndColor.Item2 != settings.Color)
            {
                // A missing slot, destroyed texture or changed color rebuilds the entire cache,
                // not only this slot, and the slot is then read again from the new array.
                ClearCache();
                textureAndColor = textures[metaIndex];
            }
            
            return textureAndColor?.Item1;
        }

        private void ClearCache()
        {
            foreach (var tuple in textures)
            {
                // Old textures are destroyed before the array is replaced, so a rebuild does not
                // leave the previous Texture2D objects behind.
                if (tuple != null && tuple.Item1 != null) UnityEngine.Object.DestroyImmediate(tuple.Item1);
            }

            // The new length equals the current meta count, which GetTexture compares against to
            // detect that metas were added or removed.
            var size = BGRepo.I.CountMeta;
            textures = new Tuple<Texture2D, Color>[size];
            
            for (var i = 0; i < size; i++)
            {
                var meta = BGRepo.I.GetMeta(i);
                var setting = BGColoringSettings.Model.GetMetaSetting(meta.Id);
                if (setting != null)
                {
                    var texture = BGEditorUtility.Texture1X1(setting.Color);
                    textures[i] = Tuple.Create(texture, setting.Color);
                }
            }
        }
    }
}
