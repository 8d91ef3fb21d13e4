// Stand-in for the Unity engine (no Unity here): event system, pointer event data and click handler.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }

        void OnDisable() { if (ReferenceEquals(current, this)) current = null; }

        // The host delivers UI clicks apart from the mouse, so the aiming pointer is never over UI.
        public bool IsPointerOverGameObject() => false;
    }
}
