// Stand-in for Unity's API: UnityEditor.EditorApplication; the host raises its callbacks (UnityStandIn.Windows).
using System;
using System.Diagnostics;
using UnityEngine;

namespace UnityEditor
{
    public static class EditorApplication
    {
        public delegate void CallbackFunction();


        public static CallbackFunction update;

        public static CallbackFunction delayCall;

        public static event Action<PlayModeStateChange> playModeStateChanged;

        public static bool isPlaying
        {
            get { return Application.isPlaying; }
        }

        public static bool isPlayingOrWillChangePlaymode { get; private set; }

        public static double timeSinceStartup
        {
            get { return UnityStandIn.Clock.Seconds; }
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which repaints the Hierarchy window.
        /// </summary>
        public static void RepaintHierarchyWindow()
        {
        }

        internal static void ChangePlayMode(bool play)
        {
            isPlayingOrWillChangePlaymode = play;
            playModeStateChanged?.Invoke(play ? PlayModeStateChange.ExitingEditMode : PlayModeStateChange.ExitingPlayMode);
            Application.isPlaying = play;
            if (play)
            {
                GameObject.Play(() => playModeStateChanged?.Invoke(PlayModeStateChange.EnteredPlayMode));
                return;
            }
            playModeStateChanged?.Invoke(PlayModeStateChange.EnteredEditMode);
        }
    }

    public enum PlayModeStateChange
    {
        EnteredEditMode,
        ExitingEditMode,
        EnteredPlayMode,
        ExitingPlayMode
    }
}
