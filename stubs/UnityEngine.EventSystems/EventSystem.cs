// Stand-in for Unity's event system and touch input module (no Unity here): the host's touch
// gives pointer down, up and click, and begin drag, drag and end drag, on the topmost UI graphic.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is not kept, while Unity's event data holds on to it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public GameObject pointerEnter;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        public const float DragThreshold = 10;
        public static EventSystem current { get; } = new EventSystem();

        PointerEventData pointer;
        GameObject pressed, dragged;
        bool dragging;

        /// <summary>Every active UI graphic under the point that takes raycasts, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> results)
        {
            // Hits are taken from the draw order and the UI layer, while Unity asks each canvas's
            // GraphicRaycaster and sorts the hits by depth and sorting order.
            results.AddRange(Engine.DrawOrder().Reverse()
                .Where(g => g.activeInHierarchy && g.layer == LayerMask.NameToLayer("UI") && g.transform is RectTransform rt && rt.Contains(eventData.position)
                    && g.GetComponents<Graphic>().Any(x => x.enabled && x.raycastTarget))
                .Select(g => new RaycastResult { gameObject = g }));
        }

        static GameObject Nearest<T>(GameObject g)
        {
            for (var t = g?.transform; t != null; t = t.parent)
                if (t.GetComponents<T>().Any(h => !(h is Behaviour b) || b.enabled)) return t.gameObject;
            return null;
        }

        static void Send<T>(GameObject target, System.Action<T> call)
        {
            if (target == null) return;
            foreach (var h in target.GetComponents<T>()) Engine.Guard(() => call(h));
        }

        internal void Process()
        {
            // Only the first touch is read and there is no mouse input, while Unity's touch and
            // standalone input modules handle every touch and the mouse.
            if (Input.touchCount == 0) return;
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
                pointer = new PointerEventData(this) { pressPosition = touch.position };
            if (pointer == null) return;
            pointer.position = touch.position;
            var hits = new List<RaycastResult>();
            RaycastAll(pointer, hits);
            pointer.pointerEnter = hits.Select(h => h.gameObject).FirstOrDefault();

            if (touch.phase == TouchPhase.Began)
            {
                dragging = false;
                pressed = Nearest<IPointerDownHandler>(pointer.pointerEnter) ?? Nearest<IPointerClickHandler>(pointer.pointerEnter);
                dragged = Nearest<IDragHandler>(pointer.pointerEnter);
                Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(pointer));
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                if (!dragging && dragged != null && (touch.position - pointer.pressPosition).magnitude >= DragThreshold)
                {
                    dragging = true;
                    Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(pointer));
                }
                if (dragging) Send<IDragHandler>(dragged, h => h.OnDrag(pointer));
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(pointer));
                if (!dragging && pressed != null && Nearest<IPointerClickHandler>(pointer.pointerEnter) == pressed)
                    Send<IPointerClickHandler>(pressed, h => h.OnPointerClick(pointer));
                if (dragging) Send<IEndDragHandler>(dragged, h => h.OnEndDrag(pointer));
                pointer = null;
                pressed = dragged = null;
                dragging = false;
            }
        }
    }
}
