using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /**<summary>this will make backups</summary>*/
    [PublicAPI]
    public static class BGBackups
    {
		/// <summary>
		/// Zero instant backups turns instant backups off.
		/// </summary>
		public const int MinInstantBackups = 0;
		public const int MaxInstantBackups = 10;
		public const int DefaultInstantBackups = 3;


		public const int MinDailyBackups = 0;
		public const int MaxDailyBackups = 180;
		public const int DefaultDailyBackups = 60;


		private const string InstantPrefix = "Instant";


		/**<summary>root folder for all backups</summary>*/
		public static string BackUpFolder
		{
			get
			{
				string path = BGEditorPrefs.CustomBackupFolder;
				if (!string.IsNullOrEmpty(path)) return path;
				
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), BGEditorConst.BackupFolder);
			}
		}

		/**<summary>root folder for backups of this project</summary>*/
		public static string BackUpFolderForProject => Path.Combine(BackUpFolder, ProjectFolderName());

		/**<summary>root folder for backups of this project for today</summary>*/
		public static string BackUpFolderForToday => Path.Combine(BackUpFolderForProject, DateName(DateTime.Now.Date));
		
		/**<summary>all available backups</summary>*/
		[PublicAPI]
		public static List<BackUpModel> Backups => GetBackups();


		private static List<BackUpModel> GetBackups(BackUpModelType type = BackUpModelType.All)
		{
			var result = new List<BackUpModel>();
			
			string folder = BackUpFolderForProject;
            if (!Directory.Exists(folder)) return result;


            DirectoryInfo folderInfo = new DirectoryInfo(folder);
			var dirs = folderInfo.GetDirectories();
			foreach (var dir in dirs)
			{
				string dirName = dir.Name;

				//simple suffix
				int instantIndex = -1;
				DateTime date = DateTime.Now;
				if (dirName.StartsWith(InstantPrefix, StringComparison.Ordinal))
				{
					if(type is BackUpModelType.DailyOnly) continue;
					var length = InstantPrefix.Length;
					// A bare prefix or a non-numeric suffix is not an instant backup and is
					// skipped.
					if (dirName.Length <= length || !int.TryParse(dirName.Substring(length), out instantIndex))
					{
						continue;
					}

					//-1 is reserved
					if (instantIndex < 0) continue;
				}
				//daily name
				else
				{
					if(type is BackUpModelType.InstantOnly) continue;
					
					var elements = dirName.Split('_');
					// The range check rejects most bad names cheaply; the catch handles dates such
					// as 2023_2_30 that pass it but do not exist.
					if(elements.Length != 3 || !int.TryParse(elements[0], out var year) || !int.TryParse(elements[1], out var month) || !int.TryParse(elements[2], out var day) || month < 1 || month > 12 || year <= 0 || day < 1 || day > 31) continue;

					try
					{
						date = new DateTime(year, month, day);
					}
					catch
					{
						continue;
					}
				}

				
				//find the main file 
				var subFiles = GetFiles(dir, BGEditorConst.DatabaseAssetName);
				if (subFiles.Length == 0) continue;


				//define the main file
				var mainFile = GetMainFile(subFiles);
				
				//override creation date
				if (instantIndex >= 0) date = mainFile.CreationTime;
				

                result.Add(new BackUpModel(date.Date, instantIndex, subFiles.Length, mainFile.CreationTime, mainFile.Length, mainFile.FullName));

			}

			//sort newer first
			if (result.Count > 0) result.Sort((a, b) => a.Id == b.Id ? 0 : b.MainFileCreated.CompareTo(a.MainFileCreated));

			return result;
		}

		/**<summary>define main file based on a filename, assume files came from the same user</summary>*/
		private static FileInfo GetMainFile(FileInfo[] files)
		{
			// The shortest file name is taken as the main file; on ties the earlier one is kept.
			if (files.Length == 1) return files[0];

			var result = files[0];
			for (int i = 1; i < files.Length; i++)
			{
				var info = files[i];
				if(info.Name.Length < result.Name.Length) result = info;
			}

			return result;
		}

		//folder per project in the docs
		private static string ProjectFolderName()
		{
            var fingerPrint = GetProjectFingerprint();
			// The hash of the full data path keeps two projects with the same folder name in
			// separate backup folders.
			return ProjectDirName() + BGEditorConst.CharFolderSeparator + fingerPrint.ToString();
        }

    

		//project folder name: parent folder of the assets folder
        private static string ProjectDirName()
		{
			DirectoryInfo projectFolder = new DirectoryInfo(Application.dataPath);
			var folder = projectFolder.Parent;
			// Parent is null only when the data path is a root.
			if (folder == null) return BGEditorConst.NameAssets;
			
			//take the folder name
			return folder.Name;
		}

		
        /// <summary>generates fingerprint for the current project, used for storing backups</summary>
        private static uint GetProjectFingerprint()
        {
            var input = Encoding.UTF8.GetBytes(Application.dataPath);
            // The seed and hash must not change, or every project gets a new backup folder and
            // existing backups stop being listed.
            return Murmur3.Hash32(input, (uint)input.Length, 0); // Use an arbitrary seed value of 0 for Murmur3
        }

		/**<summary>creates backup next to the database, if needed</summary>*/
		public static void BackUpIfNeeded(string databaseAssetPath)
		{
			if (!File.Exists(databaseAssetPath)) return;
			
			try
			{
				// Defaults apply until the editor settings are available.
				int instantIndex = DefaultInstantBackups, dailyIndex = DefaultDailyBackups;

				//we can already do it since Editor Prefs have been intialized
				if (BGSettingsEditor.Ok)
				{
					instantIndex = Mathf.Clamp(BGSettingsEditor.Model.BackUpInstant, MinInstantBackups, MaxInstantBackups);
					dailyIndex = Mathf.Clamp(BGSettingsEditor.Model.BackUpDaily, MinDailyBackups, MaxDailyBackups);
				}

				// Both limits at zero means no backups and no folders are created.
				if (instantIndex == 0 && dailyIndex == 0) return;

				if (instantIndex > 0) IncrementInstantBackup(databaseAssetPath, instantIndex);
				if (dailyIndex > 0) MakeDailyBackUpIfNeeded(databaseAssetPath, dailyIndex);
			}
			catch (Exception e)
			{
				// Failures are logged and not rethrown.
				Debug.LogError(BGEditorConst.ErrorBackUp);
				Debug.LogException(e);
			}
		}


		/**<summary>increment instant</summary>*/
		private static void IncrementInstantBackup(string databaseAssetPath, int instantIndex)
		{
			// Instant slots rotate, e.g. with 3: delete Instant2, move Instant1 to Instant2 and
			// Instant0 to Instant1, then copy into the freed Instant0. Deleting the last slot
			// first and moving high to low keeps every Move target free, since Directory.Move
			// throws if the destination exists.
			string folder = GetOrCreateBackUpFolder();

			//current index is -1, so even before backup starts we must make room for a new one
			var folders = new string[instantIndex];
			for (int i = 0; i < instantIndex; i++) folders[i] = Path.Combine(folder, InstantPrefix + i);

			//delete the latest
			string mainFolder = folders[instantIndex - 1];
			if (Directory.Exists(mainFolder)) Directory.Delete(mainFolder, true);

			//now move
			for (int i = folders.Length - 2; i >= 0; i--)
			{
				var sourceFolder = folders[i];
				if (!Directory.Exists(sourceFolder)) continue;
				Directory.Move(sourceFolder, folders[i + 1]);
			}

			//now create new one
			string newFolder = folders[0];
			if (!Directory.Exists(newFolder)) Directory.CreateDirectory(newFolder);
			BackUp(databaseAssetPath, newFolder);

			
			//remove backups that might be out of range
			var backups = GetBackups(BackUpModelType.InstantOnly);
			for (int i = 0; i < backups.Count; i++)
			{
				var backup = backups[i];
				//+ out of range
				if (backup.InstantIndex >= instantIndex) Directory.Delete(backup.Folder, true);
			}

		}

		/**<summary>create daily backups if needed</summary>*/
		private static void MakeDailyBackUpIfNeeded(string databaseAssetPath, int maxDaily)
		{
			string targetFolder = BackUpFolderForToday;

			//already done 
			if (Directory.Exists(targetFolder)) return;

			
			GetOrCreateBackUpFolder();

			
			Directory.CreateDirectory(targetFolder);
			BackUp(databaseAssetPath, targetFolder);


			//check overflow
			var backups = GetBackups(BackUpModelType.DailyOnly);
			// With the list newest first, indices from maxDaily up are the oldest, e.g. 62 daily
			// folders with a limit of 60 delete the two oldest.
			if (backups.Count > maxDaily)
			{
				for (int i = backups.Count - 1; i >= maxDaily; i--)
				{
					Directory.Delete(backups[i].Folder, true);
				}
			}
		}

		/**<summary>Copies database files and the settings file to specified folder</summary>*/
		private static void BackUp(string databaseAssetPath, string folder)
		{
            var databaseFile = new FileInfo(databaseAssetPath);
            var inFolder = GetFiles(databaseFile.Directory, Path.ChangeExtension(Path.GetFileName(databaseAssetPath), null));

            if (inFolder.Length != 0)
            {
	            foreach (var file in inFolder)
	            {
		            file.CopyTo(Path.Combine(folder, file.Name), true);
	            }
            }

            //settings
            if (BGSettingsEditor.Ok && !BGSettingsEditor.Model.DoNotIncludeSettings && !string.IsNullOrEmpty(BGSettingsEditor.Path) && File.Exists(BGSettingsEditor.Path))
            {
	            // A failed settings copy is logged on its own and does not undo the database copy.
	            try
	            {
		            var settingsFile = new FileInfo(BGSettingsEditor.Path);
		            settingsFile.CopyTo(Path.Combine(folder, settingsFile.Name), true);
	            }
	            catch (Exception e)
	            {
		            Debug.LogException(e);
	            }
            }
		}


		/**<summary>returns backup folder for this project, creates it if it does not exist</summary>*/
		private static string GetOrCreateBackUpFolder()
		{
			string backUpFolder = BackUpFolderForProject;
			if (Directory.Exists(backUpFolder)) return backUpFolder;


			//create new one
			Directory.CreateDirectory(backUpFolder);
			// Writes the data path into the folder so the hashed name can be traced back to its
			// project.
			File.WriteAllText(Path.Combine(backUpFolder, BGEditorConst.ProjectFileName), Application.dataPath);
			return backUpFolder;
		}



		private static FileInfo[] GetFiles(DirectoryInfo folder, string name) => folder.GetFiles(name + BGEditorConst.DatabaseExtension);

		private static string DateName(DateTime time) => time.Year + BGEditorConst.CharFolderSeparator + time.Month + BGEditorConst.CharFolderSeparator + time.Day;



		/**<summary>represents a backup entity</summary>*/
		[PublicAPI]
		public class BackUpModel : BGObjectI
		{
			public DateTime Date { get; }
			public long MainFileSize { get; }
			public DateTime MainFileCreated { get; }
			public int FilesCount { get; }

			public string MainFilePath { get; }
			public int InstantIndex { get; }
			public BGId Id { get; private set;}

            /// <summary>
            /// Built from Date and InstantIndex; a negative index means a daily backup.
            /// </summary>
            public string Folder => Path.Combine(BackUpFolderForProject, InstantIndex < 0 ? DateName(Date) : InstantPrefix + InstantIndex);
			
			public BackUpModel(DateTime date, int instantIndex, int filesCount, DateTime mainFileCreated, long mainFileSize, string mainFilePath)
			{
				Date = date;
				InstantIndex = instantIndex;
				MainFileSize = mainFileSize;
				FilesCount = filesCount;
				MainFileCreated = mainFileCreated;
				MainFilePath = mainFilePath;
				// A new Id is made per instance, so the same folder listed twice gets different
				// ids.
				Id = BGId.NewId;
			}


			
		}

		/**<summary>Murmur3 32-bit hash: good at preventing collisions, while being relatively fast</summary>*/
		private static class Murmur3
		{
			/// <summary>
			/// Computes the 32-bit Murmur3 hash value for the given byte array.
			/// </summary>
			/// <param name="input">The byte array to be hashed.</param>
			/// <param name="length">The length of the byte array.</param>
			/// <param name="seed">The seed value (32bit) to be used for hashing.</param>
			public static uint Hash32(byte[] input, uint length, uint seed)
			{
				// Calculate the number of 4-byte blocks in the input
				uint nblocks = length / 4;

				// Initialize the hash value with the seed
				uint h1 = seed;

				// Process each 4-byte block in the input
				int offset = 0;
				for (uint i = nblocks; i > 0; i--)
				{
					uint k1 = BitConverter.ToUInt32(input, offset);

					k1 *= 0xCC9E2D51;
					k1 = RotateLeft(k1, 15);
					k1 *= 0x1B873593;

					h1 ^= k1;
					h1 = RotateLeft(h1, 13);
					h1 = h1 * 5 + 0xE6546B64;

					offset += 4;
				}

				// Process any remaining bytes in the input
				nblocks *= 4;

				uint k1Rem = 0;
				uint remainingBytes = length & 3;

				// Tail bytes, 1 to 3 of them, are combined in little-endian order before mixing.
				if ((length & 3) == 3)
					k1Rem ^= (uint)((int)input[2 + nblocks] << 16);
				if (remainingBytes >= 2)
					k1Rem ^= (uint)((int)input[1 + nblocks] << 8);
				if (remainingBytes >= 1)
				{
					k1Rem ^= (uint)input[nblocks];
					k1Rem *= 0xCC9E2D51;
					k1Rem = RotateLeft(k1Rem, 15);
					k1Rem *= 0x1B873593;
					h1 ^= k1Rem;
				}

				// Finalize the hash value by XORing with the length
				h1 ^= length;

				// Apply additional bitwise shifts and multiplications
				h1 = FMix(h1);

				return h1;
			}

			private static uint FMix(uint k)
			{
				k ^= k >> 16;
				k *= 0x85EBCA6B;
				k ^= k >> 13;
				k *= 0xC2B2AE35;
				k ^= k >> 16;
				return k;
			}

			private static uint RotateLeft(uint value, byte shift)
			{
				return (value << shift) | (value >> (32 - shift));
			}
		}

		private enum BackUpModelType
		{
			All,
			DailyOnly,
			InstantOnly
		}
	}
}
