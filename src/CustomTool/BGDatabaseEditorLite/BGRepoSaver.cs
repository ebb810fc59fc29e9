using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	///  <summary>
	///  Automatically delays saving repo a little bit to reduce disk access (and possibly avoid saving repo several times,
	///  if user makes several changes very quickly).
	///  Also tries to mark the delay that is makes. And provides way to mark via code, that the repo has been saved, and not
	///  save again, if it has been marked.
	/// </summary>
	///  <seealso cref="BGSaverA" />
	public class BGRepoSaver : BGSaverA
	{
		private readonly BGRepoWindow _window;

		public BGRepoSaver(BGRepoWindow window, Action refresh) : base(refresh)
		{
			_window = window;
		}

		protected override float Delay => BGEditorPrefs.RepoAutosaveDelay;

		public override bool Autosave => BGEditorPrefs.RepoAutosave;

		///  <summary>Attach saver to repo changes so we can trap changes, when repo is ready</summary>
		public void Attach()
		{
			// Events must be switched on, or OnAnyChange never fires.
			BGRepo.DefaultEvents.On = true;
			BGRepo.DefaultEvents.OnAnyChange += DefaultEvents_OnAnyChange;
		}

		public void Detach()
		{
			BGRepo.DefaultEvents.OnAnyChange -= DefaultEvents_OnAnyChange;
			// A pending delayed save is flushed on detach so queued changes are not lost.
			if (SaveInProgress) ForceSave();
		}

		private void DefaultEvents_OnAnyChange(object sender, EventArgs e)
		{
			// Changes raised while the repo is loading are not edits, so they must not schedule a
			// save.
			if (BGRepo.IsLoading) return;

			SaveRequest();
		}

		///  <summary>If autosave ON, save repo</summary>
		public override void Save()
		{
			SaveRepo(this);
			base.Save();
		}

		///  <summary>Saves repo and marks repo as saved</summary>
		public static void SaveAndMarkAsSaved()
		{
			SaveRepo();
			if (BGRepoWindow.Active) BGRepoWindow.Instance.MarkRepoSaved();
		}

		///  <summary>
		///  saves repo having BGRepoSaver instance(we delay save for a few milliseconds, to collapse several saves in 1 (
		///  if possible). Can get a saver (probably junk) or null
		/// </summary>
		public static void SaveRepo(BGRepoSaver saver = null)
		{
			if (!BGRepo.Ok) return;

			if (EditorApplication.isPlaying)
			{
				// A partitioned repo cannot be saved while playing. Minify build emulation also
				// blocks saving in play mode.
				if (BGRepo.I.Addons.Get<BGAddonPartition>()?.Enabled ?? false)
				{
					throw new Exception("Can't save partitioned repo while PLAYING. Stop playing to save repo!");
				}

				BGAddonMinify minify = BGRepo.I.Addons.Get<BGAddonMinify>();
				BGEditorUtility.ExitIf(minify != null && !minify.DisableTemporarily && minify.EmulateBuild, "Can't save database when play mode is started");
			}

			if (saver == null)
			{
				SaveNow();
			}
			else
			{
				if (saver._window?.Overlay != null)
				{
					saver._window.Overlay.State = BGWindowOverlay.WindowState.Saving;
				}
				// Captured before the delay. If the write fails, it is restored so the repo still
				// counts as changed and a later save retries.
				var changed = saver.Changed;
				BGEditorUtility.InvokeDelayed(2,() =>
				{
					if (saver._window?.Overlay != null)
					{
						// The Saving overlay is reset before the write, so it clears even when the
						// save throws.
						saver._window.Overlay.State = BGWindowOverlay.WindowState.None;
					}
					try
					{
						SaveNow();
					}
					catch
					{
						saver.Changed = changed;
						throw;
					}
					finally
					{
						// Repaint in both outcomes so the overlay reset becomes visible.
						if (saver._window != null) saver._window.Repaint();
					}
				});
			}
		}

		private static void SaveNow()
		{
			try
			{
				var path = DatabaseAssetPath;
				// With no path, only a warning is logged. Nothing is written and no exception
				// reaches the caller.
				if (path == null)
				{
					Debug.LogWarning(@"Can't save database. Please go to the Settings -> General and assign to the 'Database path' 
                the path to your database asset (it is a json file, with db extention, under the 
                Resource folder - see documentation for details)");
					return;
				}

				// When the delta manager is active it handles the save alone. Backup, commit,
				// search reset and ScriptableObject binding happen only in the other branch.
				if (BGDeltaManager.Ok)
				{
					BGDeltaManager.OnSave(path);
				}
				else
				{
					BGBackups.BackUpIfNeeded(path);

					GetSavingContext(path).Commit();

					//drop monolitic repo - it is saved already
					BGRepo.SetDefaultRepoContentModel(null);

					//reset all search
					BGSearchAnywhereWindow.Instance?.ResetAndRepaint();

					if (BGSettingsEditor.Ok && BGSettingsEditor.Model.InjectScriptableObjects)
					{
						BGPaneDataBinding.BindSO();
					}
				}
			}
			catch (Exception e)
			{
				EditorUtility.DisplayDialog("Save error", "Couldn't save your database: " + e.Message, "OK");
				// Rethrown after the dialog so the delayed save's catch can restore Changed.
				throw;
			}
		}

		///  <summary>Generates saving context. Used to save even without windows</summary>
		public static BGRepoSavingContext GetSavingContext(string databaseAssetPath)
		{
			if (string.IsNullOrEmpty(databaseAssetPath)) throw new Exception("Database path can't be empty");


			var addons = BGRepo.I.Addons.Addons;
			var addonManagers = new BGAddonManagerA[addons.Count];

			// Order matters: OnBeforeSave runs on every manager, then the repo content is added,
			// then each manager's Save adds to the same context.
			for (var i = 0; i < addonManagers.Length; i++)
			{
				addonManagers[i] = BGAddonManagerA.GetManager(addons[i].GetType());
			}

			for (var index = 0; index < addonManagers.Length; index++)
			{
				var addonManager = addonManagers[index];
				addonManager.OnBeforeSave();
			}

			var context = new BGRepoSavingContext();

			var partition = BGRepo.I.Addons.Get<BGAddonPartition>();
			if (partition == null || !partition.Enabled)
			{
				var content = BGRepo.I.Save();
				context.Add(new BGRepoSavingContext.SavingResource(databaseAssetPath, content));
			}
			else
			{
				BGAddonManagerPartition.SaveRepo(partition, databaseAssetPath, context);
			}

			for (var index = 0; index < addonManagers.Length; index++)
			{
				var addonManager = addonManagers[index];
				addonManager.Save(context);
			}

			return context;
		}

		//get current database path. First BGRepoCustomLocation is checked, then BGDefaultRepoAssetIdUtil and at the end we check Resources using DefaultRepoAssetPath
		public static string DatabaseAssetPath
		{
			get
			{
				var path = BGRepoCustomLocation.CustomDatabasePath;

				if (path == null)
				{
					if (BGDefaultRepoAssetIdUtil.Id != null)
					{
						path = BGDefaultRepoAssetIdUtil.GetAssetPath();
					}

					if (path == null && !string.IsNullOrEmpty(BGRepo.DefaultRepoAssetPath))
					{
						// Resources.Load expects a path relative to a Resources folder. If that
						// fails, the value is tried below as a full asset path.
						var asset = Resources.Load<TextAsset>(BGRepo.DefaultRepoAssetPath);
						if (asset != null)
						{
							path = AssetDatabase.GetAssetPath(asset);
						}

						if (path == null)
						{
							asset = AssetDatabase.LoadAssetAtPath<TextAsset>(BGRepo.DefaultRepoAssetPath);
							if (asset != null)
							{
								path = AssetDatabase.GetAssetPath(asset);
							}
						}
					}
				}

				return path;
			}
		}

		///  <summary>Get's rid of the delay. Makes requested changes saved</summary>
		public new void MarkSaved()
		{
			base.MarkSaved();
		}
	}
}
