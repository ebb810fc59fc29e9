using System;
using System.Collections.Generic;
using System.IO;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Common logic for all UnityAsset* fields
	/// </summary>
	public abstract partial class BGFieldManagerUnityAssetA<T> : BGFieldManagerA, BGFieldManagerA.PopupEditorI, BGFieldManagerUnityAssetI where T : UnityEngine.Object
	{
		#region Cache data strucutres

		/// <summary>
		/// Caching support for asset fields (Texture2d, AudioClip, etc.). This thing is protected and internal so that inheritors could use it,if needed
		/// </summary>
		protected internal class CacheForAsset
		{
			/// <summary>
			/// After how many seconds of work in UnityEditor the cache should be cleaned
			/// </summary>
			private readonly double ObsolescencePeriod = UnityEngine.Random.Range(1.4f, 1.6f);
			/// <summary>
			/// Cache for assets loaded from Resources
			/// </summary>
			private readonly Dictionary<string, T> CacheResources = new();
			/// <summary>
			/// Cache for assets loaded from Addressables
			/// </summary>
			private readonly Dictionary<string, T> CacheAddressables = new();
			/// <summary>
			/// Cache for assets loaded from Asset Bundles (or any loaders that do not belong to previous 2 groups)
			/// </summary>
			private readonly Dictionary<string, T> CacheOtherLoders = new();
			/// <summary>
			/// Editor time of the last clear
			/// </summary>
			private double lastClear;

			/// <summary>
			/// Check if cached data is obsolete.
			/// Usually we need to clean cached data, because the asset may have been modified or the other cached asset of the same type was removed, so this asset could have used to reference the removed one
			/// </summary>
			public bool Obsolete => EditorApplication.timeSinceStartup > lastClear + ObsolescencePeriod;

			#region Other functionality

			/// <summary>
			/// Keeps the random 1.4–1.6 second period. Random periods keep caches of different
			/// asset types from all expiring on the same editor frame.
			/// </summary>
			public CacheForAsset()
			{
			}

			#endregion

			/// <param name="period">after how many secons of work in UnityEditor should cache be cleaned</param>
			public CacheForAsset(double period)
			{
				ObsolescencePeriod = period;
			}

			/// <summary>
			/// Try to obtain from the cache, possibly clearing obsolescend cache first if needed
			/// </summary>
			/// <returns>true if found</returns>
			internal bool TryGet(string path, BGAssetLoaderA loader, out T result)
			{
				// When the cache is obsolete, all three dictionaries are cleared, not only the one
				// for this loader.
				if (Obsolete) Clear();
				return GetCache(loader).TryGetValue(path, out result);
			}

			/// <summary>
			/// Return appropriate dictionary depending on loader type
			/// </summary>
			private Dictionary<string, T> GetCache(BGAssetLoaderA loader)
			{
				// Type patterns also match subclasses, so a loader derived from the Resources or
				// Addressables loader shares that cache. Every other loader type lands in the
				// third dictionary.
				return loader switch
				{
					BGAssetLoaderResources => CacheResources,
					BGAssetLoaderAddressables => CacheAddressables,
					_ => CacheOtherLoders
				};
			}

			/// <summary>
			/// Clear all object and update last clear time
			/// </summary>
			public void Clear()
			{
				//update time
				lastClear = EditorApplication.timeSinceStartup;
				CacheResources.Clear();
				CacheAddressables.Clear();
				CacheOtherLoders.Clear();
			}

			/// <summary>
			/// Add asset to cache
			/// </summary>
			public void Add(BGAssetLoaderA loader, string fullPath, T asset)
			{
				// The indexer overwrites an existing entry for the same path instead of throwing
				// on a duplicate key.
				GetCache(loader)[fullPath] = asset;
			}
		}

		#endregion

		#region Auxiliary

		/// <summary>
		/// Entries must stay in ascending order because ToStringSize scans them from the end. The
		/// largest entry, 1024^6, still fits in a long.
		/// </summary>
		private static readonly KeyValuePair<long, string>[] sizes =
		{
			new(1, "B"),
			new(1024, "KB"),
			new(1024 * 1024, "MB"),
			new(1024 * 1024 * 1024, "GB"),
			new(1024L * 1024L * 1024L * 1024L, "TB"),
			new(1024L * 1024L * 1024L * 1024L * 1024L, "PB"),
			new(1024L * 1024L * 1024L * 1024L * 1024L * 1024L, "YB")
		};

		#endregion


		/// <summary>
		/// Each closed generic type gets its own static field, so every manager for the same T
		/// shares one cache and different T never mix.
		/// </summary>
		protected static readonly CacheForAsset cache = new();
		private Action<object, BGField, BGEntity> onOpen;

		public abstract string SupportedFileFormats { get; }

		public override bool CanReceiveKeyboardFocus => false;


		/// <summary>
		/// To start listening button clicks. For internal use.
		/// </summary>
		public event Action<object, BGField, BGEntity> OnOpen
		{
			add => onOpen += value;
			remove => onOpen -= value;
		}

		public void Open(BGField field, BGEntity entity)
		{
			// Nothing happens when no listener is subscribed.
			onOpen?.Invoke(this, field, entity);
		}

		public override Action<BGField> GetEditSettings()
		{
			// The cast assumes the field passed in is a BGFieldUnityAssetA<T>. Any other field
			// throws InvalidCastException.
			return field => LoadSettings((BGFieldUnityAssetA<T>)field);
		}

		/// <summary>
		/// Edit asset loader
		/// </summary>
		/// <param name="current">current loader</param>
		/// <param name="newLoaderAction">new loader action</param>
		public static void EditLoader(Type current, Action<Type> newLoaderAction)
		{
			var types = BGAssetLoaderA.LoaderTypes;

			var names = types.ConvertAll(BGAttribute.GetName).ToArray();
			// The index is -1 when the current type is not in the list. The popup then shows no
			// selection, and any pick counts as a change.
			var index = types.FindIndex(type => type == current);

			var newIndex = EditorGUILayout.Popup(Loc.Get.AssetLoader, index, names, BGStyle.Editor_MiniPopup);
			// The callback runs only when the user picks a different entry.
			if (newIndex != index) newLoaderAction(types[newIndex]);
		}


		/// <summary>
		/// Implement it to add extra functionality for your field when config editor opened. <br/>
		/// For example, you can remove assets that are not suitable for your asset field, or check bundle's contents. Etc...
		/// </summary>
		protected virtual void OnConfigEdit(BGFieldUnityAssetA<T> field)
		{
		}

		public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			var assetField = (BGFieldUnityAssetA<T>)field;

			var loaderManager = BGAssetLoaderManagerA.GetShared(assetField.AssetLoader);

			//may be clear cache
			loaderManager.BeforeEdit(assetField.AssetLoader);

			//show all that stuff
			var path = assetField.GetStoredValue(entity.Index);
			// Nothing is loaded for a null or empty path, and the cell shows the no-reference
			// button.
			var objectRef = path != null && path.Length > 0
				? Load(loaderManager, assetField.AssetLoader, path)
				: default;

			var show = ShowValue(context, fieldContext, objectRef, loaderManager, path, assetField, entity, out var buttonRect);
			// The drop area is registered on every draw, whether or not the button was clicked.
			BGEditorUtility.DragArea<Object>(buttonRect, obj =>
			{
				OnDragValue(context, assetField, entity, obj, loaderManager);
			});

			// The rest runs only on the frame the cell button was clicked.
			if (!show) return;

			// The edit request is recorded and listeners are notified before the popup opens.
			context.SetLastEditRequestEntityId(entity.Id, field.Id);

			Open(field, entity);
			Popup(context, entity, assetField, objectRef, path, loaderManager);
		}

		/// <summary>
		/// Open field settings window with value manager inside
		/// </summary>
		private void LoadSettings(BGFieldUnityAssetA<T> field)
		{
			BGPopup.Popup(Loc.Get.AssetLoaderEdit, 500, 200, _ =>
			{
				//set loader gui
				EditLoader(field.AssetLoader.GetType(), a =>
				{
					field.AssetLoader = BGUtil.Create<BGAssetLoaderA>(a);
					// ExitGUI throws to end this IMGUI pass right after the loader object is
					// replaced. The rest of the popup then never draws with a layout built for the
					// old loader type.
					GUIUtility.ExitGUI();
				});

				//display other stuff
				var manager = BGAssetLoaderManagerA.GetManager(field.AssetLoader.GetType());
				manager.Edit(field.AssetLoader);

				//hook for inheritors
				OnConfigEdit(field);
			});
		}


		/// <summary>
		/// Bring up the popup editor with assets list
		/// </summary>
		protected void Popup(BGEntityViewContext context, BGEntity entity, BGFieldUnityAssetA<T> assetField, T value, string path, BGAssetLoaderManagerA loaderManager)
		{
			var transferFocus = new BGTableFocusController.TransferFocus(true);

			BGPopup window;
			Vector2 size;
			// The asset list popup needs both the capability flag and the provider interface.
			// Otherwise the simpler single-asset popup is used.
			if (loaderManager.GetAssetListRequestSupported && loaderManager is BGGetAssetListProvider provider)
				//your objects are supported, show popup that will query assets list and let user to choose something from it
			{
				size = new Vector2(800, 700);
				var type = typeof(T);
				// Object and ScriptableObject fields can narrow the listed type below T through
				// their AssetType.
				if (assetField is BGFieldUnityObject objectField)
				{
					if (objectField.AssetType != null) type = objectField.AssetType;
				}
				else if (assetField is BGFieldUnityScriptableObject scriptableObjectField && scriptableObjectField.AssetType != null)
					type = scriptableObjectField.AssetType;
				var request = new BGGetAssetListRequest(type, assetField, entity);
				var response = provider.GetAssetList(request);
				var gui = new BGAssetListGui(value, loaderManager, request, response, transferFocus,
					asset => OnDragValue(new BGEntityViewContext(BGEntityViewContext.ModeEnum.Editor, null), assetField, entity, asset, loaderManager));

				window = BGPopup.GetPopup(Loc.Get.Cell, popup =>
				{
					// Reassigned on each GUI pass so the action captures the current popup window.
					gui.CurrentAssetAction = () => PopupGui(context, assetField, entity, value, path, loaderManager, popup, transferFocus);
					gui.Gui(popup);
				}, null, w => BGEditorUtility.SaveWindowPosition(w, PrefsWindowSize));
			}
			else
			{
				size = new Vector2(600, 165);
				window = BGPopup.GetPopup(Loc.Get.Cell, popup => PopupGui(context, assetField, entity, value, path, loaderManager, popup, transferFocus),
					null, w => BGEditorUtility.SaveWindowPosition(w, PrefsWindowSize));
			}

			BGEditorUtility.ShowWindowWithPosition(window, PrefsWindowSize, size.x, size.y);
		}


		/// <summary>
		/// Edit asset's preview with possibility to change path
		/// </summary>
		protected void PopupGui(BGEntityViewContext context, BGFieldUnityAssetA<T> assetField
			, BGEntity entity, T value, string path, BGAssetLoaderManagerA loaderManager, EditorWindow window
			, BGTableFocusController.TransferFocus transferFocus)
		{
			// The popup can outlive its entity or field, so deletion is checked on every GUI pass.
			if (entity == null || entity.IsDeleted || assetField.IsDeleted)
			{
				BGEditorUtility.HelpBox(Loc.Get.ObjectIsNull, MessageType.Error);
				return;
			}


			var absPath = value != null
				? GetAssetPath(value, path, loaderManager, assetField.AssetLoader)
				: null;

			BGEditorUtility.Horizontal(() =>
			{
				//file gui
				var rect = GUILayoutUtility.GetRect(150, 150, BGEditorUtility.GetOptions(150, 150));
				if (value != null)
					ShowValue(rect, value);
				else
					GUI.Label(rect, Loc.Get.NoReference, BGStyle.Attention);

				BGEditorUtility.Vertical(() =>
				{
					BGEditorUtility.Horizontal(() =>
					{
						if (GUILayout.Button(Loc.Get.Load, GUILayout.Width(150))) OnFileChosen(window, context, assetField, entity, loaderManager, path);
					});

					if (value != null)
					{
						BGEditorUtility.Label(Loc.Get.Type + value.GetType().Name);
						var fullPath = BGEditorUtility.GetAbsolutePath(absPath);
						// The asset path may be empty or may not point to a file on disk. Size and
						// format are shown only for real files.
						if (File.Exists(fullPath))
						{
							BGEditorUtility.Label(Loc.Get.Size + ToStringSize(new FileInfo(fullPath).Length));
							var info = Path.GetExtension(fullPath);
							if (!string.IsNullOrEmpty(info)) BGEditorUtility.Label(Loc.Get.Format + info);
						}
					}

					//loader name
					transferFocus.Start();
					EditorGUILayout.TextField(Loc.Get.AssetLoader, assetField.AssetLoader.Name, BGStyle.Editor_textField);
					transferFocus.End();

					//path
					if (path != null)
						BGEditorUtility.Vertical(() =>
						{
							using (BGUsingEditor.LabelWidth(52))
							{
								EditorGUILayout.TextField(Loc.Get.Path, path, BGStyle.Editor_textField);
								if (!string.IsNullOrEmpty(absPath))
									EditorGUILayout.TextField(Loc.Get.AbsPath, absPath, BGStyle.Editor_textField);
								else
									GUILayout.TextField(Loc.Get.PathNotResolved, BGStyle.Attention);
							}
						});
				});
			});
		}

		/// <summary>
		/// Refresh addressables cache and notify the user
		/// </summary>
		private void UpdateAddressablesCache()
		{
			BGEditorUtility.CatchException(() =>
			{
				BGAssetLoaderManagerAddressables.UpdateCache();
				EditorUtility.DisplayDialog(Loc.Get.Addressables, Loc.Get.CacheUpdated, Loc.Get.Ok);
			}, null, null, true);
		}


		/// <summary>
		/// Open selected forlder/file in Unity Editor
		/// </summary>
		protected virtual void SelectObjectInEditor(T value, string path, BGAssetLoaderManagerA loaderManager, BGAssetLoaderA assetFieldAssetLoader)
		{
			if (value == null) return;

			EditorGUIUtility.PingObject(value);
		}

		/// <summary>
		/// Resolve absolute (and sometimes path) of the asset
		/// </summary>
		protected virtual string GetAssetPath(T value, string path, BGAssetLoaderManagerA loaderManager, BGAssetLoaderA assetFieldAssetLoader)
		{
			return AssetDatabase.GetAssetPath(value);
		}

		/// <summary>
		/// Show the table cell's value preview and open the popup on button click.
		/// </summary>
		protected virtual bool ShowValue(BGEntityViewContext context, BGFieldViewContext fieldContext, T value
			, BGAssetLoaderManagerA loaderManager, string path, BGFieldUnityAssetA<T> assetField, BGEntity entity, out Rect buttonRect)
		{
			var show = false;
			if (value == null)
			{
				show = ShowNotLoadedButton(path, fieldContext);
				buttonRect = GUILayoutUtility.GetLastRect();
			}
			else
			{
				BGEditorUtility.ButtonWithPreview(fieldContext, out buttonRect
					, () =>
					{
						show = GUILayout.Button(loaderManager.GetButtonValue(path, value, assetField.AssetLoader)
							, GetButtonStyle(value, assetField, fieldContext), fieldContext.Options);
					}
					, previewRect => DetectMouseClick(value, loaderManager, path, assetField, entity, previewRect));
			}

			return show;
		}

		/// <summary>
		/// How to process mouse click
		/// </summary>
		public void DetectMouseClick(T value, BGAssetLoaderManagerA loaderManager, string path, BGFieldUnityAssetA<T> assetField, BGEntity entity, Rect previewRect)
		{
			BGAssetMouseClickDetector.Process(previewRect, entity, assetField, () =>
			{
				SelectObjectInEditor(value, path, loaderManager, assetField.AssetLoader);
			});
		}

		/// <returns>button style, depending on current cell location</returns>
		protected virtual GUIStyle GetButtonStyle(T value, BGFieldUnityAssetA<T> assetField, BGFieldViewContext fieldContext)
		{
			return value == null ? (fieldContext.Last ? BGStyle.CellButtonNoValue : BGStyle.CellButtonNoValueLB) : fieldContext.Last ? BGStyle.CellButton : BGStyle.CellButtonLB;
		}

		/// <summary>
		/// Object dragged from inspector
		/// </summary>
		protected virtual void OnDragValue(BGEntityViewContext context, BGFieldUnityAssetA<T> field
			, BGEntity entity, UnityEngine.Object obj, BGAssetLoaderManagerA loaderManager)
		{
			BGEditorUtility.ExitIf(!(obj is T), Loc.Get.UnexpectedTypeExit, typeof(T).FullName, obj.GetType().FullName);

			var message = CanBeAssigned(field, obj);
			BGEditorUtility.ExitIf(message != null, message);

			string path = null;
			try
			{
				path = loaderManager.ResolvePath(field.AssetLoader, obj);
			}
			catch (Exception e)
			{
				BGEditorUtility.Exit(Loc.Get.CreateFailedEx, field.AssetLoader.Name, e.Message);
			}

			field.SetStoredValue(entity.Index, path);
			context.SetLastUpdatedFieldId(field.Id);
			// The path is already stored before this check, so an asset that cannot be loaded
			// still keeps its path and only triggers a message.
			CheckIfAvailable(loaderManager, field.AssetLoader, path);
			// This ends the GUI pass after the stored value changed, so the cell is redrawn from
			// the new data rather than from the values captured above.
			GUIUtility.ExitGUI();
		}

		/// <summary>
		/// Inheritors have to override this one to assign proper path to object
		/// </summary>
		protected virtual void OnFileChosen(EditorWindow popup, BGEntityViewContext context
			, BGFieldUnityAssetA<T> assetField, BGEntity entity, BGAssetLoaderManagerA loaderManager, string newPath)
		{
			var asset = Load(loaderManager, assetField.AssetLoader, newPath);
			// Assignment rules are checked only when the asset loads. An unloadable path is saved
			// without validation.
			if (asset != null)
			{
				var errorMessage = CanBeAssigned(assetField, asset);
				BGEditorUtility.ExitIf(errorMessage != null, errorMessage);
			}

			context.SetLastUpdatedFieldId(assetField.Id);
			assetField.SetStoredValue(entity.Index, newPath);
			CheckIfAvailable(loaderManager, assetField.AssetLoader, newPath);
		}

		/// <summary>
		/// Some specific rules to block assign
		/// </summary>
		/// <returns>not null if wrong</returns>
		protected virtual string CanBeAssigned(BGFieldUnityAssetA<T> assetField, Object o)
		{
			return null;
		}

		/// <summary>
		/// Some message in case of trouble
		/// </summary>                                                                                                                                                                                  
		protected virtual void CheckIfAvailable(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string newPath)
		{
			// Load may answer from the cache, so the report can reflect a result from up to about
			// 1.5 seconds earlier.
			BGEditorUtility.ExitOkIf(Load(loaderManager, loader, newPath) == null, Loc.Get.UnableToLoadButPathSaved, typeof(T), loader.GetType().Name);
		}

		/// <summary>
		/// Load asset by loader and path
		/// </summary>
		public Object LoadAsset(BGField field, BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path)
		{
			return Load(loaderManager, loader, path);
		}

		/// <summary>
		/// To load general asset in edtor-time. Also caches assets, not to load again
		/// </summary>
		public virtual T Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path)
		{
			// Null or empty paths return default without touching the cache, so the empty key is
			// never stored.
			if (string.IsNullOrEmpty(path)) return default;

			if (cache.TryGet(path, loader, out var result)) return result;
			
			result = loaderManager.TryToLoad<T>(path, loader);
			// Failed loads are cached too, because a null result is stored like any other. A
			// missing asset is not retried until the cache is cleared, which happens about every
			// 1.5 seconds of editor time.
			cache.Add(loader, path, result);
			return result;
		}

		/// <summary>
		/// Convert value to sth like K, MB, GB, YB, etc...(rounding)
		/// </summary>
		public static string ToStringSize(long value)
		{
			if (value == 0) return "0B";

			for (var i = sizes.Length - 1; i >= 0; i--)
			{
				var item = sizes[i];
				if (value < item.Key) continue;

				// The loop walks from the largest unit down and uses the first one not above the
				// value. For example, 1536 gives "1.5KB". 1048575 gives 1023.999, which "0.##"
				// rounds to "1024KB". The decimal separator follows the current culture.
				return ((double)value / item.Key).ToString("0.##") + item.Value;
			}

			// Only negative values reach here, since they are below every unit including 1. They
			// are printed as plain numbers.
			return value.ToString();
		}

		/// <summary>
		/// Show asset value preview (if any)
		/// </summary>
		protected virtual void ShowValue(Rect rect, T value)
		{
			if (value == null) return;

			var preview = AssetPreview.GetAssetPreview(value);
			// GetAssetPreview can return null while the preview is still being generated, so the
			// mini thumbnail is drawn until it is ready.
			if (preview == null) preview = AssetPreview.GetMiniThumbnail(value);

			GUI.DrawTexture(rect, preview);
		}//ShowValue

		public override AddHandler GetAddHandler()
		{
			return new AddHandlerAsset();
		}


		#region Serialization

		internal class AddHandlerAsset : AddHandler
		{
			private BGAssetLoaderA loader;

			public AddHandlerAsset()
			{
				InitLoader();
			}

			protected virtual void InitLoader()
			{
				try
				{
					// Any failure to rebuild the loader from preferences falls back to the
					// Resources loader.
					loader = BGUtil.Create<BGAssetLoaderA>(BGEditorPrefs.DefaultAssetLoader);
					loader.ConfigFromString(BGEditorPrefs.DefaultAssetLoaderConfig);
				}
				catch
				{
					//something went bad - reset to default
					loader = new BGAssetLoaderResources();
				}
			}


			public override void OnGui(BGMetaEntity meta, Type fieldType)
			{
				EditLoader(loader.GetType(), t => { LoadNewLoader(t); });
				BGAssetLoaderManagerA.GetManager(loader.GetType()).Edit(loader);
			}

			public override void AddField(BGMetaEntity meta, string name, Type fieldType)
			{
				CustomLogic();

				var field = BGUtil.Create<BGField>(fieldType, false, new object[] { meta, name }) as BGAssetLoaderA.WithLoaderI;
				field.AssetLoader = loader;

				//custom update
				ModifyField(field);

				//Save preferences & config
				SavePrefs();

				// A fresh loader is created after each add, so the next field never shares the
				// loader instance just given to this one.
				InitLoader();
			}

			/// <summary>
			/// Some actions before config opened
			/// </summary>
			protected virtual void CustomLogic()
			{
			}

			/// <summary>
			/// Custom field modifications before config closed
			/// </summary>
			/// <param name="field"></param>
			protected virtual void ModifyField(BGAssetLoaderA.WithLoaderI field)
			{
			}

			/// <summary>
			/// Save stuff to user prefs
			/// </summary>
			private void SavePrefs()
			{
				try
				{
					// Saving the type and config makes the next added field default to the last
					// loader used. Failures are swallowed so adding the field still succeeds.
					BGEditorPrefs.DefaultAssetLoader = loader.GetType().FullName;
					BGEditorPrefs.DefaultAssetLoaderConfig = loader.ConfigToString();
				}
				catch
				{
					// ignored
				}
			}

			private void LoadNewLoader(Type t)
			{
				loader = BGUtil.Create<BGAssetLoaderA>(t);
			}
		}
		#endregion

		/// <summary>
		/// common button for a missing or not loaded value
		/// </summary>
		public static bool ShowNotLoadedButton(string path, BGFieldViewContext fieldContext)
		{
			string text;
			GUIStyle style;
			// An empty path means no reference. A non-empty path here means the asset could not be
			// loaded, which uses the invalid style.
			if (string.IsNullOrEmpty(path))
			{
				text = Loc.Get.NoReference;
				style = fieldContext.Last ? BGStyle.CellButtonNoValue : BGStyle.CellButtonNoValueLB;
			}
			else
			{
				text = Loc.Get.NotLoaded;
				style = fieldContext.Last ? BGStyle.CellButtonInvalid : BGStyle.CellButtonInvalidLB;
			}

			return GUILayout.Button(text, style, fieldContext.Options);
		}


	}
}
