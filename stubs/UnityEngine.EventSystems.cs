// Stand-in for UnityEngine.EventSystems: the pointer interfaces and PointerEventData.delta. The start
// program plays the event system's part and calls the handlers itself.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta { get; set; }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
