// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.ContentZoomer (zoom is not simulated).
using UnityEngine.UIElements;

namespace UnityEditor.Experimental.GraphView
{
    public class ContentZoomer : Manipulator
    {
        public const float DefaultMaxScale = 1f;
    }
}
