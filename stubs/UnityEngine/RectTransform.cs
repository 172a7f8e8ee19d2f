// Stand-in for UnityEngine.RectTransform (Unity engine, not available here): anchors, pivot, offsets and rect, computed for real from the parent's rect.
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1,
        }

        private Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 mAnchoredPosition;
        private Vector2 mSizeDelta = new Vector2(100f, 100f);
        private Vector2 mPivot = new Vector2(0.5f, 0.5f);
        private float mZ;

        internal RectTransform()
        {
        }

        internal void CopyRectFrom(RectTransform other)
        {
            mAnchorMin = other.mAnchorMin;
            mAnchorMax = other.mAnchorMax;
            mAnchoredPosition = other.mAnchoredPosition;
            mSizeDelta = other.mSizeDelta;
            mPivot = other.mPivot;
            mZ = other.mZ;
        }

        private Rect parentRect
        {
            get { return parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); }
        }

        // The point in the parent's space that anchoredPosition is measured from.
        private Vector2 anchorReference
        {
            get
            {
                var pr = parentRect;
                var a = new Vector2(Mathf.LerpUnclamped(mAnchorMin.x, mAnchorMax.x, mPivot.x), Mathf.LerpUnclamped(mAnchorMin.y, mAnchorMax.y, mPivot.y));
                return pr.position + Vector2.Scale(pr.size, a);
            }
        }

        public override Vector3 localPosition
        {
            get { var p = anchorReference + mAnchoredPosition; return new Vector3(p.x, p.y, mZ); }
            set { mAnchoredPosition = new Vector2(value.x, value.y) - anchorReference; mZ = value.z; }
        }

        public Vector2 anchorMin { get { return mAnchorMin; } set { mAnchorMin = value; changed(); } }
        public Vector2 anchorMax { get { return mAnchorMax; } set { mAnchorMax = value; changed(); } }
        public Vector2 anchoredPosition { get { return mAnchoredPosition; } set { mAnchoredPosition = value; } }
        public Vector2 sizeDelta { get { return mSizeDelta; } set { mSizeDelta = value; changed(); } }
        public Vector2 pivot { get { return mPivot; } set { mPivot = value; changed(); } }

        public Vector2 offsetMin
        {
            get { return mAnchoredPosition - Vector2.Scale(mSizeDelta, mPivot); }
            set
            {
                var offset = value - offsetMin;
                mSizeDelta -= offset;
                mAnchoredPosition += Vector2.Scale(offset, Vector2.one - mPivot);
                changed();
            }
        }

        public Vector2 offsetMax
        {
            get { return mAnchoredPosition + Vector2.Scale(mSizeDelta, Vector2.one - mPivot); }
            set
            {
                var offset = value - offsetMax;
                mSizeDelta += offset;
                mAnchoredPosition += Vector2.Scale(offset, mPivot);
                changed();
            }
        }

        public Rect rect
        {
            get
            {
                var size = Vector2.Scale(parentRect.size, mAnchorMax - mAnchorMin) + mSizeDelta;
                return new Rect(-Vector2.Scale(mPivot, size), size);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var i = (int)axis;
            var s = mSizeDelta;
            s[i] = size - parentRect.size[i] * (mAnchorMax[i] - mAnchorMin[i]);
            sizeDelta = s;
        }

        /// <summary>
        /// Unity logs an error and returns when the array is null or holds fewer than four
        /// elements. This stub has no such check, so an array like that throws here.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        private void changed()
        {
            if (gameObject == null || !gameObject.activeInHierarchy)
                return;
            foreach (var c in gameObject.ComponentList.ToArray())
            {
                if (c is MonoBehaviour mb && mb)
                    Messages.Send(mb, "OnRectTransformDimensionsChange");
            }
        }
    }
}
