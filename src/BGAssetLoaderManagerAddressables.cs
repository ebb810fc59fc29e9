/*
 * Manages Addressables loaders in the editor by handing almost all work to a delegate object
 * created by reflection from a fixed class name. Creation is attempted at most once per domain
 * load: a failed attempt sets a flag, and later calls go on without a delegate. Without a
 * delegate, the load methods return null, ChosePath exits the GUI and ResolvePath throws. Asset
 * list support and UpdateCache also depend on what the delegate type implements.
 */
using System;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGAssetLoaderManagerAddressables : BGAssetLoaderManagerA, BGGetAssetListProvider
	{
		private static BGAssetLoaderManagerDelegate _delegateManager;

		/// <summary>
		/// Set before the first creation attempt, whether or not it succeeds, so the reflection
		/// lookup is never repeated.
		/// </summary>
		private static bool _getDelegateError;

		private const string DelegateClass = "BansheeGz.BGDatabase.Editor.BGAssetLoaderManagerAddressablesDelegate";

		private const string DelegateError =
			"Can not load delegate manager with class" + DelegateClass;

		/// <summary>
		/// Limits the exit with a message in BeforeEdit to the first edit made while the loader has
		/// no delegate.
		/// </summary>
		private static bool ClassIsDefined;


		public static BGAssetLoaderManagerDelegate DelegateManager
		{
			get
			{
				TryToGetDelegateManager(false);
				return _delegateManager;
			}
		}

		public override void BeforeEdit(BGAssetLoaderA loader)
		{
			if (BGAssetLoaderAddressables.LoaderDelegate == null && !ClassIsDefined)
			{
				ClassIsDefined = true;
				BGEditorUtility.Exit(va.apa.Kp());
			}
		}

		public override T TryToLoad<T>(string path, BGAssetLoaderA loader)
		{
			TryToGetDelegateManager(false);
			var delegateManager = _delegateManager;
			return delegateManager == null ? null : delegateManager.TryToLoad<T>(path);
		}

		public override T[] TryToLoadAll<T>(string path, BGAssetLoaderA loader)
		{
			TryToGetDelegateManager(false);
			return _delegateManager?.TryToLoadAll<T>(path);
		}

		public override void ChosePath(BGAssetLoaderA loader, string extensions, Action<string> newPathAction)
		{
			TryToGetDelegateManager(false);

			BGEditorUtility.ExitIf(_delegateManager == null, va.apa.KQ());

			_delegateManager.ChosePath(loader, extensions, newPathAction);
		}

		public override string ResolvePath(BGAssetLoaderA assetLoader, Object obj)
		{
			// Passing true makes a missing delegate throw here, before the call that would
			// otherwise use a null reference.
			TryToGetDelegateManager(true);
			return _delegateManager.ResolvePath(assetLoader, obj);
		}

		public override string GetButtonValue(string path, Object value, BGAssetLoaderA loader)
		{
			//try to get guid path
			if (!string.IsNullOrEmpty(path) && va.apa.Kq().Equals(loader.Name))
			{
				string longPath = AssetDatabase.GUIDToAssetPath(path);
				if (!string.IsNullOrEmpty(longPath)) path = longPath;
			}

			return base.GetButtonValue(path, value, loader);
		}

		private static void TryToGetDelegateManager(bool throwError)
		{
			if (_delegateManager == null && !_getDelegateError)
			{
				_getDelegateError = true;
				try
				{
					_delegateManager = BGUtil.Create<BGAssetLoaderManagerDelegate>(DelegateClass);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}

				if (_delegateManager == null) Debug.Log(DelegateError);
			}

			if (_delegateManager != null) return;
			// With throwError false the method just returns, and each caller handles the null
			// delegate in its own way.
			if (throwError) throw new Exception(va.apa.KQ());
		}

		public static void UpdateCache()
		{
			var manager = DelegateManager;
			if (manager == null) throw new BGException(va.apa.KS());
			// The delegate's type must expose a public static method with the given name. It is
			// invoked with no target and no arguments.
			var methodInfo = manager.GetType().GetMethod(va.apa.Ks(), BindingFlags.Static | BindingFlags.Public);
			if (methodInfo == null) throw new BGException(va.apa.KT());
			methodInfo.Invoke(null, null);
		}


		/// <summary>
		/// True only when the delegate exists and implements the provider interface. GetAssetList
		/// casts without checking, so it relies on this.
		/// </summary>
		public override bool GetAssetListRequestSupported => DelegateManager is BGGetAssetListProvider;

		public BGGetAssetListResponse GetAssetList(BGGetAssetListRequest request)
		{
			return ((BGGetAssetListProvider) DelegateManager).GetAssetList(request);
		}

		public interface BGAssetLoaderManagerDelegate
		{
			void ChosePath(BGAssetLoaderA loader, String extensions, Action<String> newPathAction);
			String ResolvePath(BGAssetLoaderA assetLoader, UnityEngine.Object obj);

			T TryToLoad<T>(string path) where T : Object;

			T[] TryToLoadAll<T>(string path) where T : Object;
		}
	}
}
