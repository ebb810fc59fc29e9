/*
 * Manages Resources loaders by turning assets into paths relative to a Resources folder, with the
 * extension removed. ChosePath cuts the picked file path after its last "Resources" occurrence.
 * ResolvePath walks up the directory tree to the nearest Resources folder. GetAssetList searches
 * every matching Resources folder for assets of the requested type.
 */
using BansheeGz.BGDatabase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGAssetLoaderManagerResources : BGAssetLoaderManagerA, BGGetAssetListProvider
	{
		private const string ResourcesFolder = "Resources";

		public override bool GetAssetListRequestSupported => true;

		public override void ChosePath(BGAssetLoaderA loader, string extensions, Action<string> newPathAction)
		{
			BGEditorUtility.OpenFileInProject(va.apa.KX(), BGEditorPrefs.AssetDirectory, extensions, b =>
			{
				BGEditorPrefs.AssetDirectory = b;

				//make it relative
				var index = b.LastIndexOf(ResourcesFolder, StringComparison.Ordinal);
				BGEditorUtility.ExitIf(index == -1, va.apa.OY());
				var localPath = b.Substring(index + ResourcesFolder.Length + 1);

				//cut extension
				localPath = RemoveExtension(localPath);

				newPathAction(localPath);
				BGRepoWindow.RepaintInstance();
			});
		}

		public override string ResolvePath(BGAssetLoaderA assetLoader, Object obj)
		{
			string path = AssetDatabase.GetAssetPath(obj);
			BGException.ThrowIf(string.IsNullOrEmpty(path), va.apa.Kx(), obj);
			FileInfo info = new FileInfo(path);
			BGException.ThrowIf(!info.Exists, va.apa.KY(), path);

			List<DirectoryInfo> dirs = new List<DirectoryInfo>();
			DirectoryInfo di = info.Directory;
			int num = 0;
			bool found = false;
			// Climbs at most 300 levels, collecting each folder below Resources from the innermost
			// outward.
			while (di != null && num++ < 300)
			{
				if (string.Equals(di.Name, ResourcesFolder))
				{
					found = true;
					break;
				}

				dirs.Add(di);
				di = di.Parent;
			}

			BGException.ThrowIf(!found, va.apa.KZ(), ResourcesFolder);


			// Each collected name is prepended, which rebuilds the folder chain top-down: dirs
			// [Ui, Icons] yields Icons before Ui.
			var res = va.apa.K();
			foreach (var directoryInfo in dirs)
			{
				res = Path.Combine(directoryInfo.Name, res);
			}

			//add file name
			res = Path.Combine(res, info.Name);

			//cut extension
			res = RemoveExtension(res);
			return res;
		}

		public BGGetAssetListResponse GetAssetList(BGGetAssetListRequest request)
		{
			var type = request.AssetType;
			if (type == null) throw new ArgumentNullException(va.apa.Kz());

			var resp = new BGGetAssetListResponse();

			// Folders found by the fixed search are narrowed to those with a fixed path prefix and
			// the exact name Resources. Each of these is then searched with a filter built from
			// the requested type's name.
			var guids = AssetDatabase.FindAssets(va.apa.kA());
			if (guids == null || guids.Length == 0) return resp;

			//convert to paths
			var paths = guids.Select(AssetDatabase.GUIDToAssetPath).Where(path =>
				path.StartsWith(va.apa.FE(),
					StringComparison.Ordinal)).Where(p =>
				string.Equals(Path.GetFileName(p), ResourcesFolder, StringComparison.Ordinal)).ToList();

			if (paths.Count == 0) return resp;

			var filter = va.apa.Fg() + type.Name;

			foreach (var path in paths)
			{
				var assetGuids = AssetDatabase.FindAssets(filter, new[] {path});

				if (assetGuids != null && assetGuids.Length > 0)
				{
					foreach (var assetGuid in assetGuids)
					{
						var assetPath = AssetDatabase.GUIDToAssetPath(assetGuid);
						// Each hit is loaded as the requested type, so every model carries the
						// path, the GUID and the asset object.
						var asset = AssetDatabase.LoadAssetAtPath(assetPath, request.AssetType);
						resp.Add(new BGGetAssetListResponse.AssetModel(assetPath, assetGuid, asset));
					}
				}
			}

			return resp;
		}

		/// <summary>
		/// Strips only the last extension: "a.tar.gz" becomes "a.tar", and a name without an
		/// extension is returned unchanged.
		/// </summary>
		private static string RemoveExtension(string value)
		{
			var ext = Path.GetExtension(value);
			if (!string.IsNullOrEmpty(ext)) value = value.Substring(0, value.Length - ext.Length);
			return value;
		}
	}
}
