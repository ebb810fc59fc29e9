/*
 * Manages asset bundle loaders in the editor, where an asset path is just the file name without
 * extension and the bundle name lives on the loader. Edit shows a popup of the project's bundle
 * names. Picking a file and resolving an object both check that the asset's implicit bundle equals
 * the loader's bundle before returning the bare name.
 */
using BansheeGz.BGDatabase;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGAssetLoaderManagerAssetBundle : BGAssetLoaderManagerA
	{
		public override void Edit(BGAssetLoaderA loader)
		{
			var myLoader = (BGAssetLoaderAssetBundle) loader;

			var bundles = AssetDatabase.GetAllAssetBundleNames();
			if (bundles == null || bundles.Length == 0)
			{
				BGEditorUtility.Label(va.apa.Kt());
				return;
			}

			//check if contains
			int index = Array.FindIndex(bundles, b => string.Equals(b, myLoader.AssetBundle));
			// A bundle name that the project lacks is inserted as an extra first entry with a
			// suffix, so the popup still shows the current value. Leaving that entry selected
			// keeps the index at 0, so the loader is not changed.
			if (index == -1)
			{
				var list = new List<string>(bundles);
				list.Insert(0, myLoader.AssetBundle + va.apa.KU());
				bundles = list.ToArray();
				index = 0;
			}

			int newIndex = EditorGUILayout.Popup(va.apa.Ku(), index, bundles, BGStyle.Editor_MiniPopup);
			if (index != newIndex)
			{
				myLoader.AssetBundle = bundles[newIndex];
			}
		}

		public override void BeforeEdit(BGAssetLoaderA loader)
		{
			BGAssetBundlesUtil.LoadBundles();
		}

		public override void ChosePath(BGAssetLoaderA loader, string extensions, Action<string> newPathAction)
		{
			BGEditorUtility.OpenFileInProject(va.apa.KV(), BGEditorPrefs.AssetDirectory, extensions,
				b =>
				{
					BGEditorPrefs.AssetDirectory = b;

					var relativePath = BGEditorUtility.GetRelativePath(b);
					var bundle = AssetDatabase.GetImplicitAssetBundleName(relativePath);
					// Exits the GUI when the chosen file has no implicit bundle name.
					BGEditorUtility.ExitIf(string.IsNullOrEmpty(bundle), va.apa.Ox());

					var l = (BGAssetLoaderAssetBundle) loader;
					BGEditorUtility.ExitIf(!string.Equals(bundle, l.AssetBundle),
						va.apa.Kw(), l.AssetBundle, bundle);


					// Only the file name is kept, so "Assets/Bundles/hero.prefab" becomes "hero".
					var resourcesPath = Path.GetFileNameWithoutExtension(relativePath);
					newPathAction(resourcesPath);

					BGRepoWindow.RepaintInstance();
				});
		}

		public override string ResolvePath(BGAssetLoaderA loader, Object obj)
		{
			string path = AssetDatabase.GetAssetPath(obj);
			// Runs the same checks as ChosePath, but throws exceptions instead of exiting the GUI.
			BGException.ThrowIf(path == null, va.apa.Kv(), obj);
			var bundle = AssetDatabase.GetImplicitAssetBundleName(path);
			//or bundle name can not be empty
			BGException.ThrowIf(string.IsNullOrEmpty(bundle), va.apa.KW(), obj);
			var l = (BGAssetLoaderAssetBundle) loader;
			BGException.ThrowIf(!string.Equals(bundle, l.AssetBundle),
				va.apa.Kw(), l.AssetBundle, bundle);
			return Path.GetFileNameWithoutExtension(path);
		}
	}
}
