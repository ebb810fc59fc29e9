/*
 * Maps asset loader types to editor-side managers that load, locate and pick asset paths for a
 * loader. The registry is filled lazily on first access to Descriptors. GetShared hands Resources
 * and Addressables loaders fixed static instances and looks up every other loader type in the
 * registry. Subclasses must supply ResolvePath and ChosePath, while the virtual load methods
 * forward to the loader itself unless overridden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGAssetLoaderManagerA
	{
		public class AssetLoaderManagerDescriptor : BGAttribute
		{
			public Type Target;
		}

		private static readonly Dictionary<Type, BGAssetLoaderManagerA> _Descriptors = new Dictionary
			<Type, BGAssetLoaderManagerA>();
		
		private static readonly BGAssetLoaderManagerResources _Resources = new BGAssetLoaderManagerResources();
		private static readonly BGAssetLoaderManagerAddressables _Addressables = new BGAssetLoaderManagerAddressables();

		private static Dictionary<Type, BGAssetLoaderManagerA> Descriptors
		{
			get
			{
				// The registry is filled only while it is empty, so the scan runs once per domain
				// load. If the scan yields no managers, it is repeated on every access.
				if (_Descriptors.Count == 0)
				{
					BGEditorUtility.LoadManagers<BGAssetLoaderManagerA, BGAssetLoaderA.AssetLoaderDescriptor>(
						BGAssetLoaderA.LoaderTypes, _Descriptors);
				}


				return _Descriptors;
			}
		}

		public static BGAssetLoaderManagerA GetManager(Type loaderType)
		{
			return BGUtil.Get(Descriptors, loaderType);
		}

		/// <summary>
		/// Resources and Addressables loaders are matched first, so they get the static instances
		/// instead of registry entries.
		/// </summary>
		public static BGAssetLoaderManagerA GetShared(BGAssetLoaderA loader)
		{
			return loader is BGAssetLoaderResources
				? _Resources
				: loader is BGAssetLoaderAddressables
					? _Addressables
					: GetManager(loader.GetType());
		}

		public virtual bool GetAssetListRequestSupported => false;

		public virtual void Edit(BGAssetLoaderA loader)
		{
		}

		public virtual void BeforeEdit(BGAssetLoaderA loader)
		{
		}


		public virtual T TryToLoad<T>(string path, BGAssetLoaderA loader) where T : UnityEngine.Object
		{
			return loader.Load<T>(path);
		}

		public virtual T[] TryToLoadAll<T>(string path, BGAssetLoaderA loader) where T : UnityEngine.Object
		{
			return loader.LoadAll<T>(path);
		}

		public virtual string GetButtonValue(string path, UnityEngine.Object value, BGAssetLoaderA loader)
		{
			if (string.IsNullOrEmpty(path)) return va.apa.K();
			// Takes the last separator of either kind. For "Assets/Items/sword.png" i is 12,
			// giving "sword.png". A path ending in a separator fails the length check and is
			// returned whole.
			int i = Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));

			if (i >= 0 && i < path.Length - 1)
			{
				path = path.Substring(i + 1);
			}

			return path;
		}


		public interface UpdatableCache
		{
			void Update();
		}

		public abstract string ResolvePath( BGAssetLoaderA assetLoader, UnityEngine.Object obj );

		public abstract void ChosePath( BGAssetLoaderA loader, String extensions, Action<String> newPathAction );
	}
}
