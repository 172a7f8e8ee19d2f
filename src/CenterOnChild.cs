/*
 * Snaps a grid-laid scroll view onto a cell after each drag. On drag end it takes the content's
 * anchored position and, on each enabled axis where the pointer moved more than Threshold, pushes
 * it half a cell in the drag direction. It then picks the nearest cell offset for each axis, and
 * Update eases the content there over Duration along Curve. A new drag stops a running ease, and a
 * finished ease zeroes the scroll velocity. Awake finds the ScrollRect or LoopScrollRect on the
 * same object, its content and that content's GridLayoutGroup, and every other method relies on
 * these.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Blaze;
using Blaze.UI;
using UnityEngine.EventSystems;
using Blaze.Logging;

public class CenterOnChild : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private readonly static Log mLogger = LogManager.GetLogger(typeof(CenterOnChild));

    /// <summary>
    /// 滑动吸附动画时长
    /// </summary>
    public float Duration = 0.5f;
    /// <summary>
    /// 触发滑动的阈值
    /// </summary>
    public float Threshold = 35;
    /// <summary>
    /// 滑动吸附位置插值曲线
    /// </summary>
    public AnimationCurve Curve;

    private Vector2 mBeginDragPos;
    private RectTransform mContainer;
    private GridLayoutGroup mGrid;
    private bool mIsTweening;
    private Vector2 mTweenBeginPos;
    private float mTweenBeginTime;
    private Vector2 mTweenEndPos;
    private float mTweenProgress;

    private ScrollRect mScrollRect;
    private LoopScrollRect mLoopScroll;


    public void OnBeginDrag(PointerEventData eventData)
    {
        mBeginDragPos = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Dragging again cancels a running ease, so Update stops writing over the user's movement.
        mIsTweening = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mIsTweening = true;
        mTweenProgress = 0;
        mTweenBeginPos = mContainer.anchoredPosition;
        mTweenBeginTime = Time.time;

        // With cellSize.x 200, spacing.x 20 and Threshold 35, a swipe of -60 on a horizontal view
        // adds -100, so content resting at -40 is tested at -140 and snaps to -220 (the next cell)
        // instead of back to 0.
        var delta = eventData.position - mBeginDragPos;
        Vector2 gapVector = new Vector2();
        if (Mathf.Abs(delta.x) > Threshold)
        {
            // Multiplying by 0 gives a disabled axis no push, even on a long swipe.
            gapVector.x = 0.5f * mGrid.cellSize.x * Mathf.Sign(delta.x) * (Horizontal ? 1 : 0);
        }
        if (Mathf.Abs(delta.y) > Threshold)
        {
            gapVector.y = 0.5f * mGrid.cellSize.y * Mathf.Sign(delta.y) * (Vertical ? 1 : 0);
        }

        mTweenEndPos = getClosestPos(mContainer.anchoredPosition + gapVector);
    }

    private void Awake()
    {
        mScrollRect = GetComponent<ScrollRect>();
        mLoopScroll = GetComponent<LoopScrollRect>();

        // A ScrollRect takes precedence when both components are present.
        if (mScrollRect != null)
        {
            mContainer = mScrollRect.content;
            mGrid = mContainer.GetComponent<GridLayoutGroup>();

            // Unrestricted keeps the scroll rect from clamping or springing the content back,
            // which would pull against the snap ease.
            mScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        }
        else if (mLoopScroll != null)
        {
            mContainer = mLoopScroll.content;
            mGrid = mContainer.GetComponent<GridLayoutGroup>();

            mLoopScroll.movementType = LoopScrollRect.MovementType.Unrestricted;
        }
        else
        {
            mLogger.Error("[CenterOnChild]No ScrollRect");
        }
    }

    /// <summary>
    /// Candidate i sits i steps of cell size plus spacing from the origin, negative on x and
    /// positive on y. Each axis keeps its own nearest candidate, and a tie keeps the lower index.
    /// With no children the result is (0, 0).
    /// </summary>
    private Vector2 getClosestPos(Vector2 currentPos)
    {
        Vector2 closestPos = new Vector2();
        float closestGapX = float.PositiveInfinity, closestGapY = float.PositiveInfinity;
        for (int i = 0; i < mContainer.childCount; i++)
        {
            Vector2 testPos = new Vector2();
            testPos.x = -i * (mGrid.cellSize.x + mGrid.spacing.x);
            testPos.y = +i * (mGrid.cellSize.y + mGrid.spacing.y);

            var gapX = Mathf.Abs(testPos.x - currentPos.x);
            var gapY = Mathf.Abs(testPos.y - currentPos.y);

            if (gapX < closestGapX)
            {
                closestGapX = gapX;
                closestPos.x = testPos.x;
            }
            if (gapY < closestGapY)
            {
                closestGapY = gapY;
                closestPos.y = testPos.y;
            }
        }

        return closestPos;
    }

    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        if (!mIsTweening)
        {
            return;
        }
        if (Duration <= 0)
        {
            mTweenProgress = 1;
        }
        else
        {
            // Progress is elapsed time divided by Duration, clamped to 0–1; a zero or negative
            // Duration jumps straight to the end.
            mTweenProgress = Mathf.Clamp01((Time.time - mTweenBeginTime) / (Duration));
        }

        var pos = mContainer.anchoredPosition;
        // Curve maps progress to the blend factor, so it must be assigned before a drag ends;
        // Vector2.Lerp clamps that factor to 0–1.
        pos = Vector2.Lerp(mTweenBeginPos, mTweenEndPos, Curve.Evaluate(mTweenProgress));

        mContainer.anchoredPosition = pos;
        if (mTweenProgress >= 1)
        {
            mIsTweening = false;
            // Zeroing velocity at the end stops leftover inertia from carrying the content off the
            // snapped cell.
            Velocity = Vector2.zero;
        }
    }

    private Vector2 Velocity
    {
        set
        {
            if (mScrollRect != null)
            {
                mScrollRect.velocity = value;
            }
            if (mLoopScroll != null)
            {
                mLoopScroll.velocity = value;
            }
        }
    }

    /// <summary>
    /// Falls back to the LoopScrollRect when no ScrollRect was found, in the same order Awake uses.
    /// </summary>
    private bool Horizontal
    {
        get
        {
            if (mScrollRect != null)
            {
                return mScrollRect.horizontal;
            }
            else
            {
                return mLoopScroll.horizontal;
            }
        }
    }

    private bool Vertical
    {
        get
        {
            if (mScrollRect != null)
            {
                return mScrollRect.vertical;
            }
            else
            {
                return mLoopScroll.vertical;
            }
        }
    }
}
