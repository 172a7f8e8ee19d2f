/*
 * Fits this object's RectTransform to the screen's safe area by turning the pixel rectangle into
 * normalized anchors. Awake subscribes Refresh to the engine's ScreenSafeAreaChanged and OnDestroy
 * unsubscribes. Refresh re-anchors only when the area changes.
 */
using UnityEngine;
namespace Blaze.UI
{
    [ExecuteInEditMode]
    public class UISafeArea : MonoBehaviour
    {
        private Rect            mLastArea;
        private RectTransform   mPanel;

        public void Apply(Rect rect)
        {
            mLastArea = rect;
            var anchorMin = mLastArea.position;
            var anchorMax = mLastArea.position + mLastArea.size;
            // Dividing by the screen size gives anchor fractions: on a 2000x1000 screen, x=100 and
            // width 1800 give anchors 0.05 to 0.95.
            anchorMin.x /= Screen.width;
            anchorMin.y /= Screen.height;
            anchorMax.x /= Screen.width;
            anchorMax.y /= Screen.height;
            mPanel.anchorMin = anchorMin;
            mPanel.anchorMax = anchorMax;
        }

        public void Refresh()
        {
            var safeArea = Screen.safeArea;
            if (safeArea != mLastArea)
            {
                Apply(safeArea);
            }
        }

        private void Awake()
        {
            mPanel = GetComponent<RectTransform>();
            BlazeEngine.Instance.ScreenSafeAreaChanged += Refresh;
            Refresh();
        }

        private void OnDestroy()
        {
            BlazeEngine.Instance.ScreenSafeAreaChanged -= Refresh;
        }
    }
}
