/*
 * Graphic that draws the blurred screen texture held by ScreenBlurSource. It has no texture
 * outside play mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Blaze.UI
{
	public class ScreenBlurGraphic: Graphic
	{
		public override Texture mainTexture {
			get {
				if (!Application.isPlaying)
					return null;
				return ScreenBlurSource.Instance.BlurredScreen;
			}
		}

		protected ScreenBlurGraphic ()
		{
			useLegacyMeshGeneration = false;
		}

		protected override void OnEnable ()
		{
			// The root canvas is hidden during capture so this UI does not appear in its own
			// blurred background.
			if (Application.isPlaying) {
				var canvas = this.canvas.rootCanvas;
				canvas.enabled = false;
				ScreenBlurSource.Instance.Capture ();
				canvas.enabled = true;
			}

			base.OnEnable ();
		}
	}
}
