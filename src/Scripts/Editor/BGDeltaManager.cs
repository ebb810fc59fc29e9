/*
 * Tracks the difference between the database asset saved on disk and the live in-memory
 * repository, kept as a delta file named in the editor settings. On enable or load, the delta file
 * is applied to the live repo with events off, and a flag stops it being applied again until
 * OnLoad clears it. On save, the asset is reread from disk and a fresh delta against the live repo
 * is written back to the delta file. A lazily loaded copy of the saved asset backs the added and
 * changed checks, the per-table statistics and the row highlight textures.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public static class BGDeltaManager
	{
		private static bool deltaApplied;
		private static BGRepo savedRepo;
		private static Texture textureAdded;
		private static Texture textureChanged;

		/// <summary>
		/// Highlighting shows only when delta mode is usable and the editor is neither playing nor
		/// about to enter play mode.
		/// </summary>
		public static bool IndicatorOn => Ok && !Application.isPlaying && !BGUtil.IsAboutToStartInEditor;

		public static bool Ok => Error == null;

		/// <summary>
		/// The checks run in order and the first failure is returned. Null means settings are
		/// loaded, delta mode is on and the delta file exists.
		/// </summary>
		public static string Error
		{
			get
			{
				if (!BGSettingsEditor.OkWithLoad)
				{
					return $"{nameof(BGSettingsEditor)} not loaded";
				}

				var model = BGSettingsEditor.Model;

				if (!model.DeltaMode)
				{
					return "Delta mode is OFF";
				}

				if (string.IsNullOrEmpty(model.DeltaPath))
				{
					return "Delta file path is empty";
				}

				if (!System.IO.File.Exists(model.DeltaPath))
				{
					return "Delta file doesn't exist";
				}
				return null;
			}
		}

		/// <summary>
		/// Saved repo
		/// </summary>
		public static BGRepo SavedRepo
		{
			get
			{
				if (savedRepo != null)
				{
					return savedRepo;
				}

				// Cached until Unload or Load clears the field, so later edits to the asset file
				// are not seen through this copy.
				savedRepo = new BGRepo();
				savedRepo.Load(System.IO.File.ReadAllBytes(BGRepoSaver.DatabaseAssetPath));

				return savedRepo;
			}
		}

		public static Texture TextureAdded
		{
			get
			{
				Color color;
				switch (BGStyle.GuiSkin)
				{
					case BGGuiSkin.Light:
						color = new Color(0, 1, 0, 0.07f);
						break;
					case BGGuiSkin.Dark:
						color = new Color(0.36f, 1, 0.67f, 0.24f);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				// The field is passed by ref so the texture can be kept in it. ResetStyles nulls
				// both fields so the next read can pick the current skin's color.
				return BGEditorUtility.GetTexture(ref textureAdded, color);
			}
		}

		public static Texture TextureChanged
		{
			get
			{
				Color color;
				switch (BGStyle.GuiSkin)
				{
					case BGGuiSkin.Light:
						color = new Color(0, 0.02f, 1, 0.07f);
						break;
					case BGGuiSkin.Dark:
						color = new Color(0.78f, 0.47f, 1, 0.4f);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				return BGEditorUtility.GetTexture(ref textureChanged, color);
			}
		}

		public static bool IsAdded(BGEntity entity)
		{
			// An entity counts as added only when its table exists in the saved asset but lacks
			// the entity id. A table that is missing from the saved asset gives false.
			BGMetaEntity metaSaved = SavedRepo.GetMeta(entity.MetaId);
			if (metaSaved == null)
			{
				return false;
			}

			return !metaSaved.HasEntity(entity.Id);
		}

		public static bool IsChanged(BGField field, BGEntity entity, BGField savedField, ref int savedEntityIndex)
		{
			if (entity == null || field == null || savedField == null)
			{
				return false;
			}

			// The saved row is found by id in the saved field's table. On a match,
			// savedEntityIndex is set even when the values turn out equal.
			var saved = savedField.Meta.GetEntity(entity.Id);
			if (saved == null)
			{
				return false;
			}

			savedEntityIndex = saved.Index;
			return !field.AreStoredValuesEqual(savedField, entity.Index, savedEntityIndex);
		}

		/// <summary>
		/// we can't calc delta on editor save. so we are doing another save.
		/// </summary>
		public static void OnSave(string databaseAssetPath)
		{
			if (BGEditorPrefs.RepoAutosave)
			{
				Debug.LogError("Turn OFF autosave before saving delta");
				return;
			}

			// Saving a delta needs edit mode and a delta already applied to the live repo.
			BGEditorUtility.ExitIf(Application.isPlaying, "Not in play mode, please!");
			BGEditorUtility.ExitIf(!deltaApplied, $"The {nameof(BGSettingsEditor)}.{nameof(BGDeltaManager)} has no chance to apply delta file, no changes in database are allowed");

			//read from asset
			var repo = new BGRepo();
			// The asset is read fresh from the given path rather than taken from SavedRepo, so the
			// base of the diff is the file just saved, not the cached copy.
			repo.Load(System.IO.File.ReadAllBytes(databaseAssetPath));

			//saving
			var bytes = BGRepoDelta.Create(repo, BGRepo.I).Save();
			System.IO.File.WriteAllBytes(BGSettingsEditor.Model.DeltaPath, bytes);
		}

		public static void OnEnable()
		{
			ApplyDelta();
		}

		public static void OnLoad()
		{
			// Clearing the flag lets the freshly loaded repo receive the delta again.
			deltaApplied = false;
			ApplyDelta();

		}

		private static void ApplyDelta()
		{
			if (!Ok || !BGRepo.Ok)
			{
				return;
			}

			if (deltaApplied)
			{
				return;
			}

			/*
				Constraints:
					- No delta file apply in play mode. It won't be saved in delta file after all...
					- Repo must be loaded already
			*/
			if (Application.isPlaying || EditorApplication.isPlayingOrWillChangePlaymode && !EditorApplication.isPlaying)
			{
				return;
			}

			try
			{
				var addon = BGRepo.I.Addons.Get<BGAddonModding>();

				var repoDelta = BGRepoDelta.LoadStatic(System.IO.File.ReadAllBytes(BGSettingsEditor.Model.DeltaPath));
				Action applyAction = () => repoDelta.ApplyTo(BGRepo.I, addon?.RepoProtection);

				// The delta is applied with repo events off. The modding addon's protection is
				// passed when that addon exists, otherwise null.
				BGRepo.I.Events.WithEventsDisabled(applyAction);

				//on
				deltaApplied = true;
			}
			catch (Exception e)
			{
				// ExitGUIException is rethrown because Unity uses it to unwind the current GUI
				// pass. Any other failure turns the flag off and is logged.
				if (e is ExitGUIException)
				{
					throw;
				}

				deltaApplied = false;
				Debug.Log($"{nameof(BGSettingsEditor)}.{nameof(BGDeltaManager)} disabled because delta file can no longer be applied.");
				Debug.LogException(e);
			}
		}


		public static void Unload()
		{
			savedRepo = null;
			// Drops the cached saved copy and reloads the repo without applying the delta.
			BGRepo.Load();
		}


		public static void Load()
		{
			savedRepo = null;
			BGRepo.Load();
			// The delta is applied only if deltaApplied is false at this point.
			ApplyDelta();
		}

		public static void GetStatistics(BGId metaId, out int added, out int updated, out int deleted)
		{
			// All counts stay zero when either the saved asset or the live repo lacks the table.
			added = updated = deleted = 0;

			var meta = SavedRepo.GetMeta(metaId);
			if (meta == null)
			{
				return;
			}

			var currentMeta = BGRepo.I[metaId];
			if (currentMeta == null)
			{
				return;
			}

			// Live rows missing by id from the saved table count as added. Rows present in both
			// count as updated when their values differ. Example: live A,B,C against saved A,D,
			// with A edited, gives added 2 and updated 1.
			var count = currentMeta.CountEntities;
			for (var i = 0; i < count; i++)
			{
				var current = currentMeta.GetEntity(i);
				var saved = meta.GetEntity(current.Id);

				if (saved == null)
				{
					added++;
					continue;
				}

				if (BGRepoDeltaUtils.IsChanged(current, saved))
				{
					updated++;
				}
			}

			// A second pass over the saved rows counts those that IsDeleted reports as gone from
			// the live table, such as D in that example.
			count = meta.CountEntities;
			for (var i = 0; i < count; i++)
			{
				var entity = meta.GetEntity(i);
				if (BGRepoDeltaUtils.IsDeleted(currentMeta, entity.Id))
				{
					deleted++;
				}
			}
		}


		/// <summary>
		/// used to be able to change colors
		/// </summary>
		public static void ResetStyles()
		{
			textureAdded = null;
			textureChanged = null;
		}
	}
}
