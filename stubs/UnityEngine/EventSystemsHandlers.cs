// Stand-in for Unity's UnityEngine.EventSystems (written for this project): UIBehaviour, the pointer
// and drag handler interfaces, and the event data handed to them. The events themselves are sent by
// PointerInput (EventSystemsPointerInput.cs), which the host program calls.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components, with the life-cycle methods that their subclasses override.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        internal BaseEventData() { }
    }

    /// <summary>What a raycast hit; here the object the host named as being under the pointer.</summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        internal PointerEventData() { }

        /// <summary>Pointer position in screen space.</summary>
        public Vector2 position { get; set; }
        /// <summary>Movement since the previous pointer step.</summary>
        public Vector2 delta { get; set; }
        /// <summary>Position where the pointer went down.</summary>
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        /// <summary>The object that got the pointer down (or would get the click).</summary>
        public GameObject pointerPress { get; set; }
        /// <summary>The object being dragged: the one with the IDragHandler.</summary>
        public GameObject pointerDrag { get; set; }
        /// <summary>The object the pointer is over, as enter/exit events see it.</summary>
        public GameObject pointerEnter { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }

        // State of the press, kept as Unity's input module keeps it.
        internal bool eligibleForClick;
        internal bool dragging;
        internal readonly List<GameObject> hovered = new List<GameObject>();
    }
}
