// Stand-in for UnityEngine.EventSystems.BaseEventData/PointerEventData: the event a pointer handler receives (the game reads none of its data).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        private EventSystem m_EventSystem;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
