// Stand-in for UnityEngine.UI.ScrollRect and Scrollbar (Unity UI, not available here): a drag moves the content along the allowed axes; values are stored.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Scrollbar : Selectable
    {
        [System.Serializable]
        public partial class ScrollEvent : UnityEvent<float>
        {
        }

        private float m_Value;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        /// <summary>Clamped to 0..1; a change invokes onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                var v = Mathf.Clamp01(value);
                if (m_Value == v)
                {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public partial class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public Vector2 velocity { get; set; }

        private bool mDragging;

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            mDragging = IsActive();
        }

        /// <summary>Moves the content by the pointer delta on the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!mDragging || content == null)
            {
                return;
            }
            var d = eventData.delta;
            if (!horizontal)
            {
                d.x = 0;
            }
            if (!vertical)
            {
                d.y = 0;
            }
            // Adds the raw pointer delta for any pointer button and ignores movementType. Unity
            // converts the pointer position into the viewport's local space, limits Elastic and
            // Clamped movement, and sets velocity in LateUpdate.
            content.anchoredPosition = content.anchoredPosition + d;
            if (Time.unscaledDeltaTime > 0)
            {
                velocity = d / Time.unscaledDeltaTime;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            mDragging = false;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (content == null)
            {
                return;
            }
            // No scrollSensitivity factor is applied here, unlike Unity, which scales the wheel
            // delta by it.
            var d = data.scrollDelta;
            d.y = -d.y;
            if (!horizontal)
            {
                d.x = 0;
            }
            if (!vertical)
            {
                d.y = 0;
            }
            content.anchoredPosition = content.anchoredPosition + d;
        }
    }
}
