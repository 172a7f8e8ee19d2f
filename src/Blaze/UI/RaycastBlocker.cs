/*
 * An invisible Graphic: it builds an empty mesh but can still be hit by UI raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Blaze.UI
{
	public class RaycastBlocker: Graphic
	{
		protected RaycastBlocker ()
		{
			useLegacyMeshGeneration = false;
		}

		protected override void OnPopulateMesh (VertexHelper vh)
		{
			vh.Clear ();
		}
	}
}
