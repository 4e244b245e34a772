/*
 * Lets the player drag the minimap panel and dims its background afterwards. dragTransform, canvas
 * and backgroundImage must be set before any drag event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Minimap
{
    public class MinimapDragWindow : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        ////////////////////////////////////////////////////////////
        //MinimapDragWindow
        //This class allow to dragging the minimap.
        //
        //Private Variables
        private Color backgroundColor;
        //
        //Public Variables
        public RectTransform dragTransform { get; set; }
        public Canvas canvas { get; set; }
        public Image backgroundImage { get; set; }
        ////////////////////////////////////////////////////////////
        public void OnBeginDrag(PointerEventData eventData)
        {
            backgroundColor = backgroundImage.color;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Pointer delta is in screen pixels, and dividing by the canvas scale turns it into
            // canvas units. For example, a 10 px move at scale 2 shifts the panel by 5.
            dragTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Whatever alpha the background had when the drag began, it ends at 0.4.
            backgroundColor.a = 0.4f;
            backgroundImage.color = backgroundColor;
        }
    }
}
