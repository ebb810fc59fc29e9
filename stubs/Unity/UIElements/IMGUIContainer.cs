// Stand-in for Unity's API: UnityEngine.UIElements.IMGUIContainer; the host draws onGUIHandler through UnityStandIn.Imgui.Frame.
using System;

namespace UnityEngine.UIElements
{
    public class IMGUIContainer : VisualElement
    {
        public Action onGUIHandler { get; set; }
    }
}
