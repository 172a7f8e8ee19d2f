/*
 * Sets the width of each target RectTransform from the width of this object's rect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Blaze.UI
{
	[AddComponentMenu ("SRF/UI/Responsive (Enable)")]
	[RequireComponent (typeof(RectTransform))]
	[ExecuteInEditMode]
	public class ResponsiveResize : ResponsiveBase
	{
		[Serializable]
		public struct Element
		{
			public SizeDefinition[] SizeDefinitions;
			public RectTransform Target;

			[Serializable]
			public struct SizeDefinition
			{
				[Tooltip ("Width to apply when over the threshold width")]
				public float ElementWidth;
				[Tooltip ("Threshold over which this width will take effect")]
				public float ThresholdWidth;
			}
		}

		public Element[] Elements = new Element[0];

		/// <summary>
		/// For each element, the size definition with the largest ThresholdWidth that does not
		/// exceed the current width wins. Example: definitions (0→100), (400→200) and (800→300)
		/// with a rect width of 600 pick threshold 400 and apply width 200.
		/// </summary>
		protected override void Refresh ()
		{
			Rect rect = RectTransform.rect;

			for (int i = 0; i < Elements.Length; i++) {
				Element element = Elements [i];
				if (element.Target == null)
					continue;

				float threshold = float.MinValue;
				float width = -1;
				for (int j = 0; j < element.SizeDefinitions.Length; j++) {
					if (element.SizeDefinitions [j].ThresholdWidth <= rect.width && element.SizeDefinitions [j].ThresholdWidth > threshold) {
						threshold = element.SizeDefinitions [j].ThresholdWidth;
						width = element.SizeDefinitions [j].ElementWidth;
					}
				}

				// A width of zero or less is never applied; this happens when no threshold fits or
				// the chosen ElementWidth is not positive.
				if (width > 0f) {
					element.Target.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, width);

					// Setting preferredWidth as well keeps a layout group from resizing the target
					// back.
					LayoutElement layout = element.Target.GetComponent<LayoutElement> ();
					if (layout != null)
						layout.preferredWidth = width;
				}
			}
		}
	}
}
