/*
 * Draws a settings pane that reports whether BGDeltaManager is in a good state and lets the user
 * switch delta mode on or off. Switching on first checks for unsaved repository and settings
 * changes, the CanEnableDelta flag and that DeltaPath names an existing file, then sets DeltaMode,
 * loads and saves. Switching off sets DeltaMode to false, unloads and saves. The path row below
 * edits DeltaPath through CleanPath and raises FireChange after each edit.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGPaneDelta:BGSettingsViewA
	{
		public override int Order => 120;
		public override string Name => va.apa.QP();

		public override void Gui()
		{
			BGEditorUtility.HelpBox(va.apa.Qp(), MessageType.Info);
			
			var label = va.apa.dK();
			var value = BGDeltaManager.Ok ? va.apa.oS() : BGDeltaManager.Error;
			// A red copy of the label style is built only for the error case, so the shared style
			// object is never changed.
			var style = BGDeltaManager.Ok ? BGStyle.Editor_label : new GUIStyle(BGStyle.Editor_label){normal = {textColor = Color.red}};
			EditorGUILayout.LabelField(label, value, style);

			if (BGDeltaManager.Ok)
			{
				if (BGEditorUtility.Button(va.apa.QQ(), 80))
				{
					CheckChangesExit();
					
					// The flag is cleared before Unload, and settings are saved last so the stored
					// DeltaMode matches the unloaded state.
					BGSettingsEditor.Model.DeltaMode = false;
					BGDeltaManager.Unload();
					BGSettingsEditor.Save();
				}
			}
			else if (BGEditorUtility.Button(va.apa.Qq(), 80))
			{
				CheckChangesExit();

               	// These guards all run before DeltaMode, Load and Save, so any abort they raise
               	// happens with settings still unchanged.
               	BGEditorUtility.ExitIf(!BGLocalizationUglyHacks.CanEnableDelta, va.apa.QR());
                
				var model = BGSettingsEditor.Model;
				
				BGEditorUtility.ExitIf(string.IsNullOrEmpty(model.DeltaPath), va.apa.B());
               	BGEditorUtility.ExitIf(!System.IO.File.Exists(model.DeltaPath), va.apa.Qr()	+ BGSettingsEditor.Model.DeltaPath);
            
               	BGSettingsEditor.Model.DeltaMode = true;
				BGDeltaManager.Load();
				BGSettingsEditor.Save();
			}

			// DisableGUI takes Ok as its argument, tying the path controls to the loaded state so
			// the path is not swapped under a loaded delta.
			using (BGUsingEditor.DisableGUI(BGDeltaManager.Ok))
				BGEditorUtility.Horizontal(() =>
				{
					BGEditorUtility.DelayedTextField(va.apa.QT(), BGSettingsEditor.Model.DeltaPath,
					                                 p => { BGSettingsEditor.Model.DeltaPath = CleanPath(p); 
					                                        BGSettingsEditor.FireChange();});

					// The create button only appears for a non-empty path with no file;
					// File.Create returns a stream that is disposed at once, leaving an empty,
					// closed file.
					if (!string.IsNullOrEmpty(BGSettingsEditor.Model.DeltaPath) && !System.IO.File.Exists(BGSettingsEditor.Model.DeltaPath))
						if (BGEditorUtility.Button(va.apa.Qt(), 220))
							System.IO.File.Create(BGSettingsEditor.Model.DeltaPath).Dispose();

					if (BGEditorUtility.Button(va.apa.Jy(), 60))
						BGEditorUtility.SaveFile(va.apa.QU(), Application.dataPath, va.apa.Qu(), va.apa.QV(),
						                         p =>
						                         {
							                         BGSettingsEditor.Model.DeltaPath = CleanPath(p);
							                         BGSettingsEditor.FireChange();
						                         });
				});
		}

		/// <summary>
		/// Null or empty input is returned as is; a path under the project becomes relative, and
		/// any other path is kept unchanged.
		/// </summary>
		private string CleanPath(string p)
		{
			if (string.IsNullOrEmpty(p)) return p;

			if (BGEditorUtility.PathUnderProject(p)) p = BGEditorUtility.GetRelativePath(p);
			
			return p;
		}
		
		private  void CheckChangesExit()
		{
			BGEditorUtility.ExitIf(BGRepoWindow.Instance.RepoChanged, va.apa.QS());
			BGEditorUtility.ExitIf(BGRepoWindow.Instance.SettingsChanged, va.apa.Qs());
		}
	}
}
