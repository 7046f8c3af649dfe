// Stand-in for the Unity engine: UnityEngine.Event, the immediate-mode GUI event OnGUI is handling.
// Player.Frame calls OnGUI once per key pressed that frame (a KeyDown event) and then once for
// Repaint; outside OnGUI Event.current is null.
namespace UnityEngine
{
    public class Event
    {
        public Event() { }

        public Event(EventType type, KeyCode keyCode)
        {
            this.type = type;
            this.keyCode = keyCode;
        }

        public static Event current { get; internal set; }

        public EventType type { get; set; }

        public KeyCode keyCode { get; set; }

        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

        /// <summary>The event's type as the control sees it; with no hot control, its own type.</summary>
        public EventType GetTypeForControl(int controlID) { return type; }

        public void Use() { type = EventType.Used; }
    }
}
