// Stand-in for UnityEngine.EventSystems.EventSystem: only `current` (null until one is enabled); input comes from the host through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            current = this;
        }

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
