/*
 * Draws a sprite-valued database cell in the Unity editor as a text button followed by a square
 * sprite preview. The styles depend on whether a value exists, whether its sprite loaded, and
 * whether it has a parent object. Subclasses supply loading, drag handling and file-chosen
 * handling through the abstract methods, and ShowValue routes the preview's drag and click through
 * the overridable DragStart and SelectObjectInEditor. The preview is drawn by
 * ShowValueWithAspectRatio, which letterboxes non-square sprites over a tinted background from
 * GetBackStyle; that background is cached per skin in static fields until ResetAssetBackgound
 * clears them. GetSprite turns an entity's stored string into a loaded sprite through a shared
 * static manager, returning null on any failure.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract partial class BGSpriteEditor
	{
		/// <summary>
		/// Bundles a loaded sprite with its editor, source object and location. ShowValue treats a
		/// null sprite as invalid and uses the arrow styles whenever parentObject is non-null.
		/// </summary>
		public class BGSpriteWithAttributes
		{
			public readonly Sprite sprite;

			public readonly BGSpriteEditor editor;

			public readonly Object parentObject;

			public readonly BGFieldUnitySprite.SpriteLocation location;

			public BGSpriteWithAttributes(Sprite sprite, BGSpriteEditor editor, Object parentObject, BGFieldUnitySprite.SpriteLocation location)
			{
				this.sprite = sprite;
				this.editor = editor;
				this.parentObject = parentObject;
				this.location = location;
			}
		}

		/// <summary>
		/// Shared by every instance, and used here only by GetSprite to resolve stored string
		/// values.
		/// </summary>
		private static readonly BGFieldManagerUnitySprite manager = new BGFieldManagerUnitySprite();

		/// <summary>
		/// Per-skin background styles built lazily by GetBackStyle; null means the style is rebuilt
		/// on the next request.
		/// </summary>
		private static GUIStyle g_SpriteBackLight;

		private static GUIStyle g_SpriteBackDark;

		public abstract void OnDrag(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field, BGEntity entity, BGAssetLoaderManagerA loaderManager, Object obj, string assetPath);

		public abstract void OnFileChosen(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field, BGEntity entity, BGAssetLoaderManagerA loaderManager, Object obj, string assetPath);

		public abstract BGSpriteWithAttributes Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, BGFieldUnitySprite.SpriteLocation location);

		public virtual bool ManageButtonClick => false;

		/// <summary>
		/// Returns whether the button was clicked; buttonRect is the button alone, never the
		/// preview. There are three cases: no value gets the no-value style, a value with no sprite
		/// gets the invalid style (the arrow variant when parentObject is set), and anything else
		/// gets a text button plus a preview. The LB style variants are used when the field is not
		/// the last one.
		/// </summary>
		public bool ShowValue(BGEntityViewContext context, BGFieldViewContext fieldContext, BGFieldUnityAssetA<Sprite> assetField, BGAssetLoaderManagerA loaderManager, BGEntity entity, BGSpriteWithAttributes value, out Rect buttonRect)
		{
			GUIStyle style;
			bool result;
			bool last = fieldContext.Last;
			if (value == null)
			{
				result = GUILayout.Button(r.S.Empty, last ? BGStyle.CellButtonNoValue : BGStyle.CellButtonNoValueLB, fieldContext.Options);
				buttonRect = GUILayoutUtility.GetLastRect();
			}
			else if (value.sprite == null)
			{
				if (value.parentObject == null)
				{
					result = GUILayout.Button(r.S.Empty, last ? BGStyle.CellButtonInvalid : BGStyle.CellButtonInvalidLB, fieldContext.Options);
				}
				else
				{
					result = GUILayout.Button(r.S.Empty, last ? BGStyle.CellButtonWithArrowInvalid : BGStyle.CellButtonWithArrowInvalidLB, fieldContext.Options);
				}
				buttonRect = GUILayoutUtility.GetLastRect();
			}
			else
			{
				style = ((value.parentObject == null) ? (last ? BGStyle.CellButton : BGStyle.CellButtonLB) : (last ? BGStyle.CellButtonWithArrow : BGStyle.CellButtonWithArrowLB));
				string text = loaderManager.GetButtonValue(value.location.FullPath, value.sprite, assetField.AssetLoader);
				// When the location is not Default and the sub-asset preference is 1, the label
				// shows the sub-asset path instead of the loader's text.
				if (value.location.Location != BGFieldUnitySprite.LocationEnum.Default && BGEditorPrefs.SubAssets == 1)
				{
					text = value.location.SubAssetPath;
				}
				// The preview is square with a side equal to the cell height, capped at width
				// minus 16 so the button keeps 16 px. With width 40 and height 30, 30 > 24, so the
				// side is 24 and the button is 16. With width 100 and height 30, the side is 30
				// and the button is 70.
				float num;
				if (fieldContext.Height > fieldContext.Width - 16f)
				{
					num = fieldContext.Width - 16f;
				}
				else
				{
					num = fieldContext.Height;
				}
				result = GUILayout.Button(text, style, BGEditorUtility.GetOptions(fieldContext.Width - num, fieldContext.Height));
				buttonRect = GUILayoutUtility.GetLastRect();
				Rect rect = GUILayoutUtility.GetRect(num, num, BGEditorUtility.GetOptions(num, num));
				ShowValueWithAspectRatio(rect, value.sprite, addPadding: true, (int)fieldContext.Height, whiteBackground: true, border: false, GetFilterMode(value.sprite));
				// The preview rect both starts drags and detects clicks; a click pings the sprite
				// through SelectObjectInEditor.
				DragStart(rect, value);
				BGAssetMouseClickDetector.Process(rect, entity, assetField, delegate
				{
					SelectObjectInEditor(value, value.location.FullPath, loaderManager, assetField.AssetLoader);
				});
			}
			return result;
		}

		/// <summary>
		/// Pings only when a sprite is loaded and the path is non-empty. The loader arguments are
		/// unused here and remain available to overrides.
		/// </summary>
		protected virtual void SelectObjectInEditor(BGSpriteWithAttributes value, string path, BGAssetLoaderManagerA loaderManager, BGAssetLoaderA assetFieldAssetLoader)
		{
			if (value != null && !(value.sprite == null) && !string.IsNullOrEmpty(path))
			{
				EditorGUIUtility.PingObject(value.sprite);
			}
		}

		protected virtual void DragStart(Rect rect, BGSpriteWithAttributes value)
		{
			BGEditorUtility.DragStart(rect, value.sprite);
		}

		/// <summary>
		/// Draws only during Repaint. A non-square sprite is shrunk along its shorter axis and
		/// centred. For example, a 100x50 sprite in a 20x20 rect becomes 20x10 with y offset 5. The
		/// background covers the unpadded rect at fullHeight, and a border is drawn only for
		/// non-square sprites when requested.
		/// </summary>
		public static void ShowValueWithAspectRatio(Rect rect, Sprite value, bool addPadding, int fullHeight, bool whiteBackground, bool border = false, FilterMode filterMode = FilterMode.Bilinear)
		{
			if (!BGEditorUtility.EventIsRepaint)
			{
				return;
			}
			Rect rect2 = (addPadding ? BGEditorUtility.AddPadding(rect, 1) : rect);
			float width = value.rect.width;
			float height = value.rect.height;
			Rect position = rect2;
			bool flag = Math.Abs(width - height) > 0.1f;
			if (flag)
			{
				if (width > height)
				{
					float num = height / width;
					position.height *= num;
					position.y += (rect2.height - position.height) * 0.5f;
				}
				else
				{
					float num2 = width / height;
					position.width *= num2;
					position.x += (rect2.width - position.width) * 0.5f;
				}
			}
			if (whiteBackground)
			{
				Rect position2 = new Rect(rect);
				position2.height = fullHeight;
				GUI.Label(position2, r.S.Empty, GetBackStyle());
			}
			if (flag & border)
			{
				GUI.Label(position, r.S.Empty, BGStyle.Border);
			}
			ShowValue(position, value, filterMode);
		}

		/// <summary>
		/// Reads the filter mode from the texture importer at parentObject's asset path, or the
		/// sprite's path when there is no parent. Falls back to Bilinear when the path is empty or
		/// the importer is not a TextureImporter.
		/// </summary>
		public virtual FilterMode GetFilterMode(Sprite sprite, Object parentObject = null)
		{
			FilterMode result = FilterMode.Bilinear;
			string text = ((parentObject == null) ? AssetDatabase.GetAssetPath(sprite) : AssetDatabase.GetAssetPath(parentObject));
			if (!string.IsNullOrEmpty(text) && AssetImporter.GetAtPath(text) is TextureImporter textureImporter)
			{
				result = BGEditorUtility.ProperFilterMode((int)textureImporter.filterMode);
			}
			return result;
		}

		public static void ShowValue(Rect rect, Sprite value, FilterMode filterMode = FilterMode.Bilinear)
		{
			if (value == null)
			{
				return;
			}
			// Tight-packed sprites are drawn from their asset preview, with its filter mode set to
			// match. If no preview exists, the whole texture is drawn instead.
			if (value.packed && value.packingMode == SpritePackingMode.Tight)
			{
				Texture2D assetPreview = AssetPreview.GetAssetPreview(value);
				if (assetPreview != null)
				{
					if (assetPreview.filterMode != filterMode)
					{
						assetPreview.filterMode = filterMode;
					}
					GUI.DrawTextureWithTexCoords(rect, assetPreview, new Rect(0f, 0f, 1f, 1f));
				}
				else if (value.texture != null)
				{
					GUI.DrawTexture(rect, value.texture);
				}
			}
			else
			{
				if (value.texture == null)
				{
					return;
				}
				try
				{
					// Converts the sprite's pixel rect into 0..1 texture coordinates. For example,
					// x 64 and width 32 in a 256-wide texture give 0.25 and 0.125. Any exception
					// falls back to the mini thumbnail.
					Rect coords = new Rect(value.textureRect.x / (float)value.texture.width, value.textureRect.y / (float)value.texture.height, value.textureRect.width / (float)value.texture.width, value.textureRect.height / (float)value.texture.height);
					GUI.DrawTextureWithTexCoords(rect, value.texture, coords);
				}
				catch
				{
					Texture2D miniThumbnail = AssetPreview.GetMiniThumbnail(value);
					if (miniThumbnail != null)
					{
						GUI.DrawTexture(rect, miniThumbnail);
					}
				}
			}
		}

		protected virtual string GetSpriteName(Sprite sprite)
		{
			return sprite.name;
		}

		/// <summary>
		/// Loads newPath and passes "nothing loaded or no sprite" to ExitOkIf as the failure
		/// condition, together with a message naming the loader type.
		/// </summary>
		protected void CheckIfAvailable(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string newPath)
		{
			BGSpriteWithAttributes bGSpriteWithAttributes = Load(loaderManager, loader, new BGFieldUnitySprite.SpriteLocation(newPath));
			BGEditorUtility.ExitOkIf(bGSpriteWithAttributes == null || bGSpriteWithAttributes.sprite == null, r.S._Editor.Sprite_doesn_t_matches_asset, typeof(Sprite), loader.GetType().Name);
		}

		/// <summary>
		/// Returns the first field that is a BGFieldUnitySprite, or null.
		/// </summary>
		public static BGFieldUnitySprite GetSpriteField(BGMetaEntity meta)
		{
			return meta.FindField((BGField b) => b is BGFieldUnitySprite) as BGFieldUnitySprite;
		}

		/// <summary>
		/// Returns null for null arguments, an empty stored value, or any exception thrown while
		/// loading.
		/// </summary>
		public static BGSpriteWithAttributes GetSprite(BGFieldUnitySprite spriteField, BGEntity related, BGAssetLoaderManagerA spriteLoaderManager)
		{
			try
			{
				if (spriteField == null || related == null)
				{
					return null;
				}
				string storedValue = spriteField.GetStoredValue(related.Index);
				if (string.IsNullOrEmpty(storedValue))
				{
					return null;
				}
				return manager.LoadWithAttributes(spriteLoaderManager, spriteField.AssetLoader, storedValue);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the cached style for the current skin while its background texture still exists.
		/// Otherwise it clones Underscore, caches the clone, and replaces its background with a
		/// copy in which pure white pixels become the skin's preference colour. Skins other than
		/// Light and Dark throw ArgumentOutOfRangeException.
		/// </summary>
		public static GUIStyle GetBackStyle()
		{
			GUIStyle gUIStyle;
			Color color;
			switch (BGStyle.GuiSkin)
			{
			case BGGuiSkin.Light:
				gUIStyle = g_SpriteBackLight;
				break;
			case BGGuiSkin.Dark:
				gUIStyle = g_SpriteBackDark;
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
			if (gUIStyle != null && gUIStyle.normal.background != null)
			{
				return gUIStyle;
			}
			gUIStyle = new GUIStyle(BGStyle.Underscore);
			switch (BGStyle.GuiSkin)
			{
			case BGGuiSkin.Light:
				color = BGEditorPrefs.AssetBackColor;
				g_SpriteBackLight = gUIStyle;
				break;
			case BGGuiSkin.Dark:
				color = BGEditorPrefs.AssetBackColorDS;
				g_SpriteBackDark = gUIStyle;
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
			Texture2D background = gUIStyle.normal.background;
			Texture2D texture2D = new Texture2D(background.width, background.height, TextureFormat.RGBA32, mipChain: false);
			// Keeps the texture through scene loads and unused-asset unloads so the cached style
			// retains its background; the null check above catches it if it is destroyed anyway.
			UnityEngine.Object.DontDestroyOnLoad(texture2D);
			texture2D.hideFlags = HideFlags.DontUnloadUnusedAsset;
			Color[] pixels = background.GetPixels();
			Color[] array = new Color[pixels.Length];
			Array.Copy(pixels, array, pixels.Length);
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] == Color.white)
				{
					array[i] = color;
				}
			}
			texture2D.SetPixels(array);
			texture2D.Apply();
			gUIStyle.normal.background = texture2D;
			return gUIStyle;
		}

		/// <summary>
		/// Clearing both caches makes the next GetBackStyle call rebuild the style with the current
		/// preference colours.
		/// </summary>
		public static void ResetAssetBackgound()
		{
			g_SpriteBackDark = null;
			g_SpriteBackLight = null;
		}
	}
}
