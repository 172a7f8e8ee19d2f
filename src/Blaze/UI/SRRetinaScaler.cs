/*
 * At Start, scales the canvas up on high-density screens. If Screen.dpi exceeds ThresholdDpi, the
 * CanvasScaler is switched to constant pixel size and its factor is multiplied by RetinaScale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Blaze.UI
{
	[AddComponentMenu ("SRF/UI/Retina Scaler")]
	[RequireComponent (typeof(CanvasScaler))]
	public class SRRetinaScaler: MonoBehaviour
	{
		[SerializeField]
		private float _retinaScale = 2;
		[SerializeField]
		private int _thresholdDpi = 250;

		[SerializeField]
		private bool _disablePixelPerfect;

		public int ThresholdDpi {
			get { return _thresholdDpi; }
		}

		public float RetinaScale {
			get { return _retinaScale; }
		}

		private void Start ()
		{
			float dpi = Screen.dpi;
			// Unity reports a dpi of 0 when it is unknown, so no scaling is done in that case.
			if (dpi <= 0)
				return;

			if (dpi > ThresholdDpi) {
				CanvasScaler scaler = GetComponent<CanvasScaler> ();
				scaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
				// This multiplies the factor already set, not a fixed base value. Start runs once,
				// so the factor is applied once.
				scaler.scaleFactor *= RetinaScale;

				if (_disablePixelPerfect)
					GetComponent<Canvas> ().pixelPerfect = false;
			}
		}
	}
}
