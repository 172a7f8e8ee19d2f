/*
 * Defers Refresh to the next Update by setting a flag when the component is enabled or its
 * RectTransform changes size. Several changes in one frame therefore cause one refresh, in the
 * editor as well as in play mode.
 */
using UnityEngine;

namespace Blaze.UI
{
	[RequireComponent (typeof(RectTransform))]
	[ExecuteInEditMode]
	public abstract class ResponsiveBase : MonoBehaviour
	{
		private bool _queueRefresh;

		protected abstract void Refresh ();

		protected RectTransform RectTransform {
			get { return GetComponent<RectTransform> (); }
		}

		protected void OnEnable ()
		{
			_queueRefresh = true;
		}

		protected void OnRectTransformDimensionsChange ()
		{
			_queueRefresh = true;
		}

		protected void Update ()
		{
			if (_queueRefresh) {
				Refresh ();
				_queueRefresh = false;
			}
		}

		/// <summary>
		/// Editor context-menu entry that refreshes at once, without waiting for Update.
		/// </summary>
		[ContextMenu ("Refresh")]
		private void DoRefresh ()
		{
			Refresh ();
		}
	}
}
