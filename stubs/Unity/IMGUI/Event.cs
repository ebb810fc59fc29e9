// Stand-in for Unity's API: UnityEngine.Event, the event of the current IMGUI pass (set by UnityStandIn.Imgui.Frame).
namespace UnityEngine
{
    public class Event
    {
        public static Event current { get; set; } = new Event { type = EventType.Layout };

        public EventType type { get; set; }

        public Vector2 mousePosition { get; set; }

        public int button { get; set; }

        public KeyCode keyCode { get; set; }

        public bool shift { get; set; }

        public bool alt { get; set; }

        public bool control { get; set; }

        public bool isMouse
        {
            get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; }
        }

        public void Use()
        {
            type = EventType.Used;
        }
    }
}
