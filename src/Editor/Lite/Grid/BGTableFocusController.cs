using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

/*
 * Support for focus, transfering focus etc
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGTableFocusController
    {
        // name of control - support for honing focus
        private const string FOCUS_CONTROL_NAME = "giveMeFocus";

        //special row to focus on
        public BGId RowId;

        #region static API

        /// <summary>
        /// Mark next control as the one to receive focus
        /// </summary>
        public static void FocusControlStart(bool condition = true)
        {
            if (!condition) return;
            // The name applies to the next control drawn, so call this immediately before that
            // control and FocusControlEnd after it.
            GUI.SetNextControlName(FOCUS_CONTROL_NAME);
        }

        /// <summary>
        /// Give focus to marked control
        /// </summary>
        public static void FocusControlEnd(bool condition = true)
        {
            if (!condition) return;
            EditorGUI.FocusTextInControl(FOCUS_CONTROL_NAME);
        }

        #endregion


        #region embedded classes

        /// <summary>
        /// One-shot focus transfer. After End runs, later calls only execute the action without
        /// touching focus.
        /// </summary>
        public class TransferFocus
        {
            private bool done;

            public TransferFocus(bool condition = true)
            {
                // A false condition makes the transfer count as already done, so focus is never
                // moved.
                done = !condition;
            }

            public void Start()
            {
                if (done) return;
                FocusControlStart();
            }

            public void End()
            {
                if (done) return;
                // Set before focusing so that repeated End or Transfer calls focus at most once.
                done = true;
                FocusControlEnd();
            }

            public void Transfer(System.Action action)
            {
                if (done)
                {
                    action();
                    return;
                }
                Start();
                action();
                End();
            }
        }

        public interface FocusOwner
        {
            BGTableFocusController FocusController { get; }
        }

        #endregion
    }
}
