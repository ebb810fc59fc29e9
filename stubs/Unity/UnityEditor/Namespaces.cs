// Stand-in for Unity's API: the UnityEditor namespaces that src/ names in its usings without using a type from them, each with one of Unity's types.
using System;

namespace UnityEditor.Callbacks
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DidReloadScripts : Attribute
    {
    }
}

namespace UnityEditor.SceneManagement
{
    public sealed class EditorSceneManager
    {
    }
}

namespace UnityEditorInternal
{
    public static class InternalEditorUtility
    {
    }
}
