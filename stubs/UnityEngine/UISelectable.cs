// Stand-in for Unity's UI (written for this project): Selectable, Button, Slider and ScrollRect as
// data. Selectable takes pointer down/up/enter/exit as Unity's does (so those events stop at it), a
// Button invokes onClick on a click while active and interactable, a Slider keeps its value within
// its range and reports changes. Transitions are kept but not shown, as nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The tint colors of a Selectable's states (kept as data, not shown).</summary>
    [Serializable]
    public struct ColorBlock { }

    /// <summary>The sprites of a Selectable's states (kept as data, not shown).</summary>
    [Serializable]
    public struct SpriteState { }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] ColorBlock m_Colors;
        [SerializeField] SpriteState m_SpriteState;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

        /// <summary>
        /// The target graphic as an Image. When none was set, the Graphic on the same object, as the
        /// Unity editor sets it when the component is added.
        /// </summary>
        public Image image
        {
            get { return (m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>()) as Image; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable() { return m_Interactable; }

        // Unity uses these for the pressed/highlighted look and selection; here they only take the
        // events, so that they reach this object as they do in Unity.
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] RectTransform m_FillRect;
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        /// <summary>The fill bar; its right anchor follows the value, as Unity lays it out (left to right).</summary>
        public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; UpdateVisuals(); } }

        /// <summary>Kept between the range's ends; a change fires onValueChanged.</summary>
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == v) return;
                m_Value = v;
                UpdateVisuals();
                m_OnValueChanged.Invoke(v);
            }
        }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }

        void UpdateVisuals()
        {
            if (m_FillRect == null) return;
            float normalized = m_MaxValue == m_MinValue ? 0f : (m_Value - m_MinValue) / (m_MaxValue - m_MinValue);
            m_FillRect.anchorMin = new Vector2(0f, 0f);
            m_FillRect.anchorMax = new Vector2(normalized, 1f);
        }

        // In Unity dragging the handle sets the value from the pointer's place on the bar; without
        // geometry the drag is only taken, so that it reaches this object as it does in Unity.
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] RectTransform m_Content;
        float m_HorizontalNormalizedPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        /// <summary>The horizontal scroll position, 0 at the left end and 1 at the right end.</summary>
        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = value; }
        }

        // In Unity a drag scrolls the content; here the drag is only taken, so that it reaches this
        // object (and not a parent) as it does in Unity.
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
