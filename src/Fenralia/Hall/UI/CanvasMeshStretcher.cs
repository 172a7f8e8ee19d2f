/*
 * Sets this object's local x and y scale to the width and height of the nearest parent canvas's
 * rect. It applies this on Start, on enable and whenever the engine reports a screen size change.
 * For example, a canvas 1080 by 1920 units wide gives a scale of (1080, 1920, 1).
 */
using Blaze;
using UnityEngine;

namespace Fenralia.Hall.UI
{
    /// <summary>
    /// 动态拉伸网格大小。主要用于适配平滑地适配9:16之类的屏幕。
    /// </summary>
    [ExecuteInEditMode]
    public class CanvasMeshStretcher : MonoBehaviour
    {
        private RectTransform mRectTransform;

        private void Awake()
        {
            BlazeEngine.Instance.ScreenSizeChanged += onScreenSizeChanged;
        }

        private void OnDestroy()
        {
            BlazeEngine.Instance.ScreenSizeChanged -= onScreenSizeChanged;
        }

        private void OnEnable()
        {
            // mRectTransform is set only in Start, so an enable or size event before Start is
            // skipped, and Start then applies the scale itself.
            if (mRectTransform == null)
                return;
            update();
        }

        private void onScreenSizeChanged()
        {
            if (mRectTransform == null)
                return;
            update();
        }

        private void Start()
        {
            mRectTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
            update();
        }

        private void update()
        {
            transform.localScale = new Vector3(
                mRectTransform.rect.width,
                mRectTransform.rect.height,
                1
            );
        }
    }
}
