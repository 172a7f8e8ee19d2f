/*
 * Each handler forwards the PointerEventData it receives unchanged to the matching public
 * UnityEvent. Other code can then subscribe with AddListener instead of implementing the
 * EventSystem interfaces itself. Get reuses an existing listener, so repeated calls on one
 * GameObject share a single component and its subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Blaze.UI
{
    /// <summary>
    /// Turns the drag and scroll events that reach its GameObject into UnityEvents that code can
    /// listen to.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        /// <summary>
        /// A concrete serializable subclass is needed because Unity does not serialize generic
        /// UnityEvent&lt;T&gt; fields, and without it these events would not appear in the
        /// Inspector.
        /// </summary>
        [Serializable]
        public class EventDataEvent : UnityEvent<BaseEventData>
        {
        }

        /// <summary>
        /// The events are created inline so that a listener added at runtime by Get can take
        /// subscribers at once.
        /// </summary>
        public EventDataEvent InitializePotentialDrag = new EventDataEvent();
        public EventDataEvent BeginDrag = new EventDataEvent();
        public EventDataEvent Drag = new EventDataEvent();
        public EventDataEvent EndDrag = new EventDataEvent();
        public EventDataEvent Scroll = new EventDataEvent();

        /// <summary>The listener of gameObject, added on first use.</summary>
        public static EventTriggerListener Get(GameObject gameObject)
        {
            var listener = gameObject.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = gameObject.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            InitializePotentialDrag.Invoke(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            BeginDrag.Invoke(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Drag.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            EndDrag.Invoke(eventData);
        }

        public void OnScroll(PointerEventData eventData)
        {
            Scroll.Invoke(eventData);
        }
    }
}
