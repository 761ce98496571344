// Stand-in for Unity's UI (namespace UnityEngine.UI): text graphics, and the canvas raycaster that
// finds the graphics under a pointer. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>Adds every active, enabled graphic under this canvas whose rect holds the pointer.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (Graphic graphic in gameObject.GetComponentsInChildren<Graphic>())
            {
                if (graphic.isActiveAndEnabled && graphic.rectTransform.rect.Contains(eventData.position - (Vector2)graphic.transform.position))
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
        }
    }
}
