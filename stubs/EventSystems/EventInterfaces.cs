// Stand-in for UnityEngine.EventSystems' handler interfaces: the pointer click callback that ExecuteEvents delivers (the one the game uses).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
