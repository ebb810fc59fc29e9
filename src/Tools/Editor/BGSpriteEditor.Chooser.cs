/*
 * Adds to sprite editors an overridable hook for picking a sprite from a parent asset; the base
 * version takes no action.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract partial class BGSpriteEditor
	{
		public virtual void ChoseSpriteByParent(Object parent, Sprite current, BGEntityViewContext context, BGFieldUnityAssetA<Sprite> assetField, BGEntity entity, BGAssetLoaderManagerA loaderManager, string parentPath, Action<BGPopup> additionalGui)
		{
		}
	}
}
