// Stand-in for Unity's event system (namespace UnityEngine.EventSystems): the pointer data and
// results that a GraphicRaycaster takes and gives.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
