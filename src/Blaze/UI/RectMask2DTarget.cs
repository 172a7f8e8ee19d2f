/*
 * Registers MaskableGraphics on this object, and optionally its children, as clippables of a
 * RectMask2D that need not be their parent. They are unregistered on disable and registered again
 * on enable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Blaze.UI
{
	public class RectMask2DTarget : MonoBehaviour
	{
		public RectMask2D RectMask;
		public bool IncludeChildren = true;
		private bool mStarted;

		#region behaviour

		private void OnDisable ()
		{
			if (RectMask == null) {
				return;
			}

			foreach (MaskableGraphic graphic in mGraphics) {
				RectMask.RemoveClippable (graphic);
			}
		}

		private void OnEnable ()
		{
			// Before Start has run, the mask may not be resolved yet, and Start does the first
			// registration itself.
			if (!mStarted) {
				return;
			}

			collect ();
			update ();
		}

		private void Start ()
		{
			if (RectMask == null) {
				// With no mask assigned, the nearest RectMask2D above this object is used. If
				// there is none, the component turns itself off.
				RectMask = GetComponentInParent<RectMask2D> ();
			}

			if (RectMask == null) {
				enabled = false;
				return;
			}
			collect ();
			update ();
			mStarted = true;
		}

		#endregion behaviour

		private readonly List<MaskableGraphic> mGraphics = new List<MaskableGraphic> ();

		private void collect ()
		{
			mGraphics.Clear ();
			if (IncludeChildren) {
				// Passing true includes inactive children, so they are clipped once they are
				// shown.
				var graphics = GetComponentsInChildren<MaskableGraphic> (true);
				mGraphics.AddRange (graphics);
			} else {
				var graphic = GetComponent<MaskableGraphic> ();
				if (graphic != null) {
					mGraphics.Add (graphic);
				}
			}
		}

		private void update ()
		{
			if (RectMask == null) {
				return;
			}

			foreach (MaskableGraphic graphic in mGraphics) {
				RectMask.AddClippable (graphic);
			}
		}
	}
}
