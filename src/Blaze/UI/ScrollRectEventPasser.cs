/*
 * Forwards drag, potential-drag and scroll events received on this object to Target. It uses
 * SendMessage with the names of Unity's event handler methods, so a ScrollRect or similar handler
 * on Target can react to input that lands on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Blaze.UI
{
	public class ScrollRectEventPasser : MonoBehaviour
	{
		public GameObject Target;

		private EventTriggerListener mListener;

		private void Awake ()
		{
			mListener = EventTriggerListener.Get (gameObject);
		}

		/// <summary>
		/// Listeners are removed on disable and added on enable, so toggling the component never
		/// registers them twice.
		/// </summary>
		private void OnDisable ()
		{
			mListener.BeginDrag.RemoveListener (onBeginDrag);
			mListener.EndDrag.RemoveListener (onEndDrag);
			mListener.Drag.RemoveListener (onDrag);
			mListener.InitializePotentialDrag.RemoveListener (onPotentialDrag);
			mListener.Scroll.RemoveListener (onScroll);
		}

		private void OnEnable ()
		{
			mListener.BeginDrag.AddListener (onBeginDrag);
			mListener.EndDrag.AddListener (onEndDrag);
			mListener.Drag.AddListener (onDrag);
			mListener.InitializePotentialDrag.AddListener (onPotentialDrag);
			mListener.Scroll.AddListener (onScroll);
		}

		private void onBeginDrag (BaseEventData e)
		{
			// SendMessage with default options logs an error if no component on Target has the
			// method.
			if (Target != null)
				Target.SendMessage ("OnBeginDrag", e);
		}

		private void onDrag (BaseEventData e)
		{
			if (Target != null)
				Target.SendMessage ("OnDrag", e);
		}

		private void onEndDrag (BaseEventData e)
		{
			if (Target != null)
				Target.SendMessage ("OnEndDrag", e);
		}

		private void onPotentialDrag (BaseEventData e)
		{
			if (Target != null)
				Target.SendMessage ("OnInitializePotentialDrag", e);
		}

		private void onScroll (BaseEventData e)
		{
			if (Target != null)
				Target.SendMessage ("OnScroll", e);
		}
	}
}
