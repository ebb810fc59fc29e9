// Stand-in for Unity's API: UnityEngine.SceneManagement.Scene, the one open scene (every live GameObject is a root).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public bool isLoaded
        {
            get { return true; }
        }

        public GameObject[] GetRootGameObjects()
        {
            return Object.FindObjectsOfType<GameObject>();
        }
    }
}
