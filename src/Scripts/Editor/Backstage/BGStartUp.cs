/*
 * Hooks editor start-up and play-mode changes to keep the default database in step with the
 * editor's state. The static constructor runs when the editor loads, subscribes the play-mode
 * handler and loads the database from a custom location. On leaving edit mode, the repository is
 * cleared with events off and the custom-location database is cleared. On returning to edit mode,
 * the repository is cleared again and reloaded. Each transition is also forwarded to BGRepoWindow.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase.Backstage;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [InitializeOnLoad]
    public class BGStartUp
    {
        private const int Delay = 20;

        private static readonly List<BGEntityGo> checkList = new List<BGEntityGo>();
        private static readonly List<BGDataBinderGoA> checkList2 = new List<BGDataBinderGoA>();

         

        #region Static constructor

        static BGStartUp()
        {


            // Unsubscribing first means the handler is never registered twice.
            EditorApplication.playModeStateChanged -= HandlePlayModeState;
            EditorApplication.playModeStateChanged += HandlePlayModeState;

            BGRepoCustomLocation.LoadDatabaseFromCustomLocation();
             

        }

        private static void HandlePlayModeState(PlayModeStateChange value)
        {
            switch (value)
            {
                // When back in edit mode, the repository is cleared, reloaded from the custom
                // location, and only then is the window notified.
                case PlayModeStateChange.EnteredEditMode:
                    ActionEnteredEdit();
                    BGRepoCustomLocation.LoadDatabaseFromCustomLocation();
                    BGRepoWindow.EnteredEditMode();
                    break;
                case PlayModeStateChange.ExitingEditMode:
                    BGRepoWindow.ExitingEditMode();
                    // The clear before play mode runs with default events disabled, so listeners
                    // are not notified of it.
                    BGRepo.DefaultEvents.WithEventsDisabled(ActionEnteredEdit);
                    BGRepoCustomLocation.ClearDatabaseFromCustomLocation();
                    break;
                case PlayModeStateChange.EnteredPlayMode:
                    BGRepoWindow.EnteredPlayMode();
                    break;
                case PlayModeStateChange.ExitingPlayMode:
                    BGRepoWindow.ExitingPlayMode();
                    break;
            }

        }


        /// <summary>
        /// Clears the default repository if it is ready and flags its events to reset on load. It
        /// then marks the repository as not loaded, stores the preloading-failed message as its
        /// load error, and resets the live-update addon.
        /// </summary>
        private static void ActionEnteredEdit()
        {
            if (BGRepo.Ok)
            {
                BGRepo.DefaultRepoResetEventsOnLoad = true;
                BGRepo.I.Clear();
            }

            BGRepo.DefaultRepoLoaded = false;
            BGRepo.DefaultRepoErrorOnLoad = BGMessage.PreloadingFailed.Text();

            BGAddonLiveUpdate.Reset();
        }

        private static GUIStyle greenStyle, archiveStyle, errorStyle, warningStyle, okStyle, okStyle2;
 

        private static void InitStyles()
        {
            BGEditorUtility.Assign(ref greenStyle, () => new GUIStyle {fontStyle = FontStyle.Bold, fontSize = 17, normal = {textColor = new Color32(0, 128, 128, 255)}});
            BGEditorUtility.Assign(ref archiveStyle, () => new GUIStyle {fontStyle = FontStyle.Bold, fontSize = 17, normal = {textColor = new Color32(213, 255, 246, 255)}});
            BGEditorUtility.Assign(ref errorStyle, () => new GUIStyle {fontStyle = FontStyle.Bold, fontSize = 17, normal = {textColor = new Color32(255, 42, 42, 255)}});
            BGEditorUtility.Assign(ref warningStyle, () => new GUIStyle {fontStyle = FontStyle.Bold, fontSize = 17, normal = {textColor = new Color32(255, 128, 128, 255)}});
            BGEditorUtility.Assign(ref okStyle, () => new GUIStyle {fontStyle = FontStyle.Bold, fontSize = 17, normal = {textColor = new Color32(0, 128, 128, 255)}});
            BGEditorUtility.Assign(ref okStyle2, () => new GUIStyle {fontStyle = FontStyle.Bold, fontSize = 17, normal = {textColor = new Color32(213, 255, 246, 255)}});
        }
        #endregion

    }

}
