// Stand-in for Unity's API: UnityEngine.ExitGUIException, thrown by GUIUtility.ExitGUI to leave the current IMGUI pass.
using System;

namespace UnityEngine
{
    public sealed class ExitGUIException : Exception
    {
    }
}
