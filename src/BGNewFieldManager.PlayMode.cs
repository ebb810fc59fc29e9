/*
 * When the window is active, entering play mode clears its overlay state and repaints it.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGNewFieldManager
    {
        public static void EnteredPlayMode()
        {
            if (!Active) return;
            instance.overlay.State = BGWindowOverlay.WindowState.None;
            instance.Repaint();
        }
    }
}
