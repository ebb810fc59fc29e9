// Stand-in for Unity's API: UnityEngine.SceneManagement.Scene, the one open scene (its roots are the parentless GameObjects).
using System.Linq;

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
            return Object.FindObjectsOfType<GameObject>().Where(gameObject => gameObject.transform.parent is null).ToArray();
        }
    }
}
