/*
 * Starts and ends a BGKeyboardNavigation around each IMGUI pass of the repo window. BeforeGui
 * turns a Ctrl+arrow KeyDown into a new navigation bound to the currently focused control, but
 * only when no navigation is running. AfterGui advances it and drops it once After() reports
 * completion. It works only when the repo window is active and either no window or that same
 * window was passed in; otherwise editorWindow stays null and both methods do nothing. While
 * KeyboardNavigation is set, drawing code can call its cell Before/After methods.
 */
namespace BansheeGz.BGDatabase.Editor
{
    using UnityEditor;
    using UnityEngine;

    //--------------------------------------------------------------------
    public class BGKeyboardNavigationHolder
    {
        public BGKeyboardNavigation KeyboardNavigation;
        private readonly EditorWindow editorWindow;

        //----------------------------------------------------------------
        public BGKeyboardNavigationHolder(EditorWindow window)
        {
            if (window != null)
            {
                // A different window passed in leaves editorWindow null, which turns this holder
                // off.
                if (BGRepoWindow.Active && window == BGRepoWindow.Instance)
                    editorWindow = BGRepoWindow.Instance;
            }
            else
            {
                if (BGRepoWindow.Active)
                    editorWindow = BGRepoWindow.Instance;
            }
        }

        //----------------------------------------------------------------
        public void BeforeGui()
        {
            if (editorWindow == null)
                return;

            // Only one navigation runs at a time; further Ctrl+arrow presses are ignored until it
            // finishes.
            if (KeyboardNavigation != null)
                return;

            var current = Event.current;
            if (current.type != EventType.KeyDown || !current.control)
                return;


            var direction = current.keyCode switch
            {
                KeyCode.UpArrow => BGKeyboardNavigation.Direction.Up,
                KeyCode.DownArrow => BGKeyboardNavigation.Direction.Down,
                KeyCode.RightArrow => BGKeyboardNavigation.Direction.Right,
                KeyCode.LeftArrow => BGKeyboardNavigation.Direction.Left,
                _ => (BGKeyboardNavigation.Direction?)null
            };

            // Starting requires an arrow key, support from the control id provider that cell
            // recording depends on, and a focused control (id above 0).
            if (direction == null || !BGLastControlIdProvider.Supported || GUIUtility.keyboardControl <= 0)
                return;

            KeyboardNavigation =
                new BGKeyboardNavigation(editorWindow, direction.Value, GUIUtility.keyboardControl);

        }

        //----------------------------------------------------------------
        public void AfterGui()
        {
            if (editorWindow == null)
                return;

            if (KeyboardNavigation == null)
                return;

            // Cleared only when After() returns true; until then the same navigation continues
            // over the following passes.
            if (!KeyboardNavigation.After()) 
                return;
            
            KeyboardNavigation = null;
        }
    }
}
