// Part of the stand-in for Unity (UnityEngine.EventSystems), because the real engine cannot be had here.
namespace UnityEngine.EventSystems
{
    /// <summary>The data of a pointer event; nothing in it is read.</summary>
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
