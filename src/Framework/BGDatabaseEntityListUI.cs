/*
 * Renders a selectable list of the entities of one meta, one row per entity with its index and
 * name. When the meta has a sprite field, each row also gets a small sprite thumbnail drawn over
 * the right end of the name label. The sprite field and its loader manager are looked up once in
 * the constructor and reused for every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGEntityList : BGListView<BGEntity>
	{
		private readonly BGMetaEntity meta;
		private readonly BGFieldUnitySprite spriteField;
		private readonly BGAssetLoaderManagerA spriteFieldManager;
        
		public BGEntityList(string name, BGMetaEntity meta, Func<List<BGEntity>> provider) : base(name, provider)
		{
			this.meta = meta;
            
			// Null when the meta has no sprite field, and in that case no loader manager is
			// fetched and rows draw no thumbnail.
			spriteField = BGSpriteEditor.GetSpriteField(meta);
			spriteFieldManager = spriteField == null ? null : BGAssetLoaderManagerA.GetManager(spriteField.AssetLoader.GetType());

		}

		public BGEntityList(BGMetaEntity meta, Func<List<BGEntity>> provider) : this(meta.Name, meta, provider)
		{
		}


		protected override void ItemUi(BGEntity item, GUIStyle guiStyle, bool isCurrent)
		{
			BGEditorUtility.Horizontal(() =>
			{
				// Fixed pixel width of the index label, also subtracted from MaxWidth so the whole
				// row fits it.
				var index = 50;
                
				// The selected row always uses the selected style; otherwise the index label takes
				// the left-bordered variant of whichever cell style the base list passed in.
				var labelStyle = isCurrent ? BGStyle.CellSelected : guiStyle == BGStyle.Cell ? BGStyle.CellLB : BGStyle.Cell2LB;
				GUILayout.Label(va.apa.U() + item.Index, labelStyle, GUILayout.Width(index),
					GUILayout.Height(BGEditorUtility.MinRowHeight));


				// A custom provider, when set, overrides the entity's own name, and an empty
				// result falls back to a placeholder label.
				var name = customNameProvider == null ? item.Name : customNameProvider(item);
				if (string.IsNullOrEmpty(name))
				{
					name = va.apa.@in();
				}

				// With MaxWidth 200 the name label gets 200 - 50 = 150 pixels; with no positive
				// MaxWidth it takes its natural width.
				if (MaxWidth > 0)
				{
					GUILayout.Label(name, guiStyle, GUILayout.Width(MaxWidth - index),
						GUILayout.Height(BGEditorUtility.MinRowHeight));
				}
				else
				{
					GUILayout.Label(name, guiStyle, GUILayout.Height(BGEditorUtility.MinRowHeight));
				}

		    
				// Drawing only on repaint events skips loading the sprite during layout and input
				// passes.
				if (spriteField != null && BGEditorUtility.EventIsRepaint)
				{
					var sprite = BGSpriteEditor.GetSprite(spriteField, item, spriteFieldManager);

					if (sprite != null && sprite.sprite != null)
					{
						var lastRect = GUILayoutUtility.GetLastRect();
						// A square as tall as the name label, aligned to its right edge: a label
						// at x 60, width 150, height 20 gives a 20x20 square at x 190.
						var rect = new Rect(lastRect) {width = lastRect.height, x = lastRect.xMax - lastRect.height};

						BGSpriteEditor.ShowValue(rect, sprite.sprite);
					}
				}
			});
		}
	}
}
