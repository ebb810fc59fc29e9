/*
 * Handles sprites when no protocol applies. Dragging and choosing a file do nothing, and Load
 * returns a wrapper that holds no sprite.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGSpriteEditorNoProtocol
    {
        public override void OnDrag(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field, BGEntity entity, BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
        }

        public override void OnFileChosen(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field, BGEntity entity, BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
        }

        public override BGSpriteWithAttributes Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, BGFieldUnitySprite.SpriteLocation location)
        {
            // The wrapper keeps the requested location and this editor. Its first and third
            // arguments are null, so the loader and loader manager are not used.
            return new BGSpriteWithAttributes(null, this, null, location);
        }
    }
}
