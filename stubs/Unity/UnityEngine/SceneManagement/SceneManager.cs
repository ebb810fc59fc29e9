// Stand-in for Unity's API: UnityEngine.SceneManagement.SceneManager; one open scene holding every live GameObject.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return 1; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene();
        }
    }
}
