// Stand-in for UnityEngine.UI (Graphic, Text, Image, Toggle, ScrollRect, AspectRatioFitter, a layout group) and
// UnityEngine.EventSystems: state only, nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        [field: SerializeField] public float fillAmount { get; set; } = 1;
    }

    public class Toggle : MonoBehaviour
    {
        [field: SerializeField] public bool isOn { get; set; }
    }

    // Lays nothing out.
    public class HorizontalLayoutGroup : MonoBehaviour { }

    public class AspectRatioFitter : MonoBehaviour
    {
        [field: SerializeField] public float aspectRatio { get; set; } = 1;
    }

    // Dragging and scrolling move the content.
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [field: SerializeField] public RectTransform content { get; set; }
        [field: SerializeField] public bool horizontal { get; set; } = true;
        [field: SerializeField] public bool vertical { get; set; } = true;
        [field: SerializeField] public float scrollSensitivity { get; set; } = 1;
        bool dragging;

        public virtual void OnBeginDrag(PointerEventData eventData) => dragging = true;
        public virtual void OnDrag(PointerEventData eventData) { if (dragging) Move(eventData.delta); }
        public virtual void OnEndDrag(PointerEventData eventData) => dragging = false;

        // Wheel up shows what is above: the content goes down.
        public virtual void OnScroll(PointerEventData data) =>
            Move(new Vector2(data.scrollDelta.x, -data.scrollDelta.y) * scrollSensitivity);

        /// <summary>
        /// Adds the raw delta to the content's local position with no bounds, elasticity or
        /// inertia, unlike Unity's ScrollRect, which by default keeps the content within its
        /// viewport.
        /// </summary>
        void Move(Vector2 d)
        {
            if (content == null) return;
            var p = content.localPosition;
            if (horizontal) p.x += d.x;
            if (vertical) p.y += d.y;
            content.localPosition = p;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem() { Player.Cleared += () => { current = null; PointerOverUI = false; }; }

        public static EventSystem current { get; set; }

        // stand-in API: the host says whether the pointer is over UI.
        public static bool PointerOverUI;

        public bool IsPointerOverGameObject() => PointerOverUI;
        /// <summary>
        /// The pointerId is ignored here; Unity checks that pointer alone.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => PointerOverUI;

        void OnEnable() => current = this;
        /// <summary>
        /// With two event systems, disabling the current one leaves current null here, while Unity
        /// falls back to another enabled one.
        /// </summary>
        void OnDisable() { if (current == this) current = null; }
    }
}
