/*
 * Matches the CanvasScaler's reference resolution to screen orientation. In play mode, Awake
 * subscribes to the engine's ScreenSizeChanged and recalculates once, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Blaze.UI
{
    // a wrap of CanvasScaler Component, just provide Resize To Size Features. 
    [RequireComponent(typeof(CanvasScaler)), ExecuteInEditMode]
    public class UIScaler : MonoBehaviour
    {
        public Vector2 Size = new Vector2(1440, 720);

        private CanvasScaler	mCanvasScaler;

        private void Awake()
        {
            mCanvasScaler = GetComponent<CanvasScaler>();
            // In edit mode it neither subscribes nor recalculates, leaving the reference
            // resolution as set in the inspector.
            if (Application.isPlaying)
            {
                BlazeEngine.Instance.ScreenSizeChanged += onScreenSizeChanged;
                recalculate();
            }
        }

        private void OnDestroy()
        {
            if (Application.isPlaying)
            {
                BlazeEngine.Instance.ScreenSizeChanged -= onScreenSizeChanged;
            }
        }

        void onScreenSizeChanged()
        {
            recalculate();
        }

        private void recalculate()
        {
            // Landscape uses Size as is; portrait or square swaps it, so the default 1440x720
            // becomes 720x1440.
            if (Screen.width > Screen.height)
            {
                mCanvasScaler.referenceResolution = Size;
            }
            else
            {
                mCanvasScaler.referenceResolution = new Vector2(Size.y, Size.x);
            }
        }
    }
}
