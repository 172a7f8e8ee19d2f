/*
 * Root layer that sets the canvas planeDistance to 1000 - Order in Start and whenever the order
 * changes, so Order 10 gives 990 and a higher order sits nearer the camera.
 */
using UnityEngine;
using Blaze.UI;
using UnityEngine.UI;
namespace Blaze.UI
{
    [RequireComponent(typeof(Canvas)), ExecuteInEditMode]
    public class UILayer : UILayerOrder
    {
        public UILayer()
        {
            IsRoot = true;
        }

        protected override void Start()
        {
            base.Start();
            Canvas.planeDistance = 1000 - Order;
        }

        protected override void OnOrderChanged()
        {
            base.OnOrderChanged();
            Canvas.planeDistance = 1000 - Order;
        }
    }
}
