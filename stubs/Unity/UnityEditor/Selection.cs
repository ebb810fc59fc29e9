// Stand-in for Unity's API: UnityEditor.Selection, the game objects selected in the editor.
using UnityEngine;

namespace UnityEditor
{
    public static class Selection
    {
        public static GameObject activeGameObject
        {
            get { return gameObjects.Length == 0 ? null : gameObjects[0]; }
            set { gameObjects = value == null ? new GameObject[0] : new[] { value }; }
        }

        public static GameObject[] gameObjects { get; private set; } = new GameObject[0];
    }
}
