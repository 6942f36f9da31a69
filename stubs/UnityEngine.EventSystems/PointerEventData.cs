// Stand-ins for UnityEngine.EventSystems.BaseEventData and PointerEventData: what a UI event
// handler is told about the event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;

        public Vector2 position { get; set; }
    }
}
