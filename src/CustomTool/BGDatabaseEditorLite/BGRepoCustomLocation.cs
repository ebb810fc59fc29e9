using System;
using System.IO;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	///  <summary>Integration with BGDatabase/Runtime/BGRepoCustomLocation. Loads and injects database from custom location</summary>
	public static class BGRepoCustomLocation
	{
		/// <summary>
		/// Asset path for a fixed asset GUID. It is null, never empty, when that asset is not in
		/// the project.
		/// </summary>
		public static string CustomDatabasePath
		{
			get
			{
				var s = AssetDatabase.GUIDToAssetPath("1c2141ca15ee5465ab41fd842ef2ae0e");
				return string.IsNullOrEmpty(s) ? null : s;
			}
		}

		///  <summary>
		///  Clears repo by setting repo's custom loader model to null. This way repo will try to load as usual, possibly
		///  assigning default database asset
		/// </summary>
		public static void ClearDatabaseFromCustomLocation()
		{
			BGRepo.SetDefaultRepoContentModel(null);
		}
		
		///  <summary>Explicit (and immediate) custom location database load.</summary>
		public static void LoadDatabaseFromCustomLocation()
		{
			// Clearing first means every early return below leaves no custom model, so normal
			// loading applies.
			ClearDatabaseFromCustomLocation();

			//delay if playmode is changing
			if (!EditorApplication.isPlaying && EditorApplication.isPlayingOrWillChangePlaymode) return;

			//probably, editor has started already
			if (Application.isPlaying) return;

			var sourcePath = CustomDatabasePath;
			if (sourcePath == null) return;

			var textAsset = AssetDatabase.LoadAssetAtPath<Object>(sourcePath);
			if (textAsset == null) return;

			// For example, "Assets/Data/db.bytes" gives "db".
			var databaseName = Path.ChangeExtension(Path.GetFileName(sourcePath), null);
			
			//emulating default loader behaviour regarding default assets
			BGRepo.DefaultRepoAssetPath = databaseName;
			// The id must be set before the model is built, because the main resource reads
			// BGDefaultRepoAssetIdUtil.Id.
			BGDefaultRepoAssetIdUtil.SetId(textAsset);
			var contentBytes = File.ReadAllBytes(sourcePath);

			var model = new BGRepoCustomLoaderModel(new BGRepoCustomLoaderModel.DatabaseResource(BGRepo.DefaultRepoAssetPath, contentBytes,BGDefaultRepoAssetIdUtil.Id));
			// Partition files are found in the same folder by database name plus postfix. Each one
			// is keyed by its file name without extension.
			AddPartitions(new DirectoryInfo(Path.GetDirectoryName(sourcePath)), model, databaseName + BGRepoGeneratorPartitions.FilePostfix);


			//making it default loader
			BGRepo.SetDefaultRepoContentModel(model);
		}

		private static void AddPartitions(DirectoryInfo dir, BGRepoCustomLoaderModel model, string pattern)
		{
			var files = dir.GetFiles(pattern);
			foreach (var file in files)
			{
				model.Add(Path.GetFileNameWithoutExtension(file.Name), new CustomDatabaseResource(file));
			}
		}

		///  <summary>If repo hasn't been loaded yet, load it from custom location</summary>
		public static void EnsureDatabaseIsLoaded()
		{
			// Any existing custom model, whatever loaded it, prevents a reload.
			if (BGRepo.DefaultRepoCustomLoaderModel != null) return;

			LoadDatabaseFromCustomLocation();
		}

		private class CustomDatabaseResource : BGRepoCustomLoaderModel.DatabaseResource
		{
			private readonly FileInfo _file;

			public CustomDatabaseResource(FileInfo file)
			{
				_file = file;
			}

			/// <summary>
			/// Partition bytes are read through AssetDatabase each time Content is accessed. The
			/// main database bytes are read once at load.
			/// </summary>
			public override byte[] Content => AssetDatabase.LoadAssetAtPath<TextAsset>(BGEditorUtility.GetRelativePath(_file.FullName)).bytes;
		}
	}
}
