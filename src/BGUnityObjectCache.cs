/*
 * Briefly caches resolved Unity objects in the editor, keyed by full asset path. Resources
 * loaders, Addressables loaders and all other loaders each get their own dictionary. Each lookup
 * compares editor uptime with the last clear and empties all three dictionaries together once the
 * per-instance lifetime has passed.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGUnityObjectCache
	{
		private double _timeToClear;
		/// <summary>
		/// UnityEngine.Random picks this lifetime once per instance, between 1.4 and 1.6 seconds.
		/// </summary>
		private double _cacheTime = Random.Range(1.4f, 1.6f);

		private Dictionary<string, BGFieldManagerUnityObject.BGObjectWithAttributes> _resourcesCache = new Dictionary
			<string, BGFieldManagerUnityObject.BGObjectWithAttributes>();

		private Dictionary<string, BGFieldManagerUnityObject.BGObjectWithAttributes> _addressablesCache = new Dictionary
			<string, BGFieldManagerUnityObject.BGObjectWithAttributes>();

		private Dictionary<string, BGFieldManagerUnityObject.BGObjectWithAttributes> _assetBundleCache = new Dictionary
			<string, BGFieldManagerUnityObject.BGObjectWithAttributes>();

		internal bool TryGetValue(string fullPath, BGAssetLoaderA loader, out BGFieldManagerUnityObject.BGObjectWithAttributes value)
		{
			//clear cache if needed
			if (EditorApplication.timeSinceStartup > _timeToClear + _cacheTime)
			{
				ClearCache();
			}

			return GetCache(loader).TryGetValue(fullPath, out value);
		}

		private Dictionary<string, BGFieldManagerUnityObject.BGObjectWithAttributes> GetCache(
			BGAssetLoaderA loader)
		{
			return loader is BGAssetLoaderResources
				? _resourcesCache
				: loader is BGAssetLoaderAddressables
					? _addressablesCache
					: _assetBundleCache;
		}

		private void ClearCache()
		{
			_timeToClear = EditorApplication.timeSinceStartup;
			_resourcesCache.Clear();
			_addressablesCache.Clear();
			_assetBundleCache.Clear();
		}

		public void Add(BGAssetLoaderA loader, BGFieldUnityObject.AssetLocation location, Object parent, Object obj)
		{
			// Overwrites any entry with the same full path. Adding never triggers the time check,
			// which only lookups perform.
			GetCache(loader)[location.FullPath] = new BGFieldManagerUnityObject.BGObjectWithAttributes(obj, parent, location);
		}
	}
}
