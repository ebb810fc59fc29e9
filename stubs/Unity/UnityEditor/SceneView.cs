// Stand-in for Unity's API: UnityEditor.SceneView; there is no scene view to repaint.
namespace UnityEditor
{
    public class SceneView : EditorWindow
    {
        public static void RepaintAll()
        {
        }
    }
}
