/*
 * Scales this object so a mesh one unit wide spans the reference resolution times the factor a
 * canvas would use, blending a width fit and a height fit by MatchWidthOrHeight. It runs once, in
 * Awake or in Start depending on ScaleOnAwake.
 */
using UnityEngine;
namespace IXSAVEX.UI
{
    [ExecuteInEditMode]
    public class CanvasMeshScaler : MonoBehaviour
    {
        [Tooltip("参考屏幕分辨率")]
        public Vector2 ReferenceResolution = new Vector2(1280, 720);
        [Range(0, 1)]
        [Tooltip("匹配宽度还是高度，0表示宽度，1表示高度")]
        public float MatchWidthOrHeight;
        [Tooltip("是否在Awake中就计算缩放")]
        public bool ScaleOnAwake;

        private RectTransform mRectTransform;

        private void Awake()
        {
            if (ScaleOnAwake)
            {
                init();
                update();
            }
        }

        private void init()
        {
            mRectTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        }

        private void Start()
        {
            if (!ScaleOnAwake)
            {
                init();
                update();
            }
        }

        private void update()
        {
            var w = mRectTransform.rect.width / ReferenceResolution.x;
            var h = mRectTransform.rect.height / ReferenceResolution.y;

            // With a 2400x1080 canvas and a 1280x720 reference, w is 1.875 and h is 1.5. At 0 the
            // scale is (2400, 1350, 1); at 1 it is (1920, 1080, 1).
            var s = Mathf.Lerp(w, h, MatchWidthOrHeight);

            transform.localScale = new Vector3(ReferenceResolution.x * s, ReferenceResolution.y * s, 1);
        }

    }
}
