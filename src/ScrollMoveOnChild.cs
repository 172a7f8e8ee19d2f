/*
 * Snaps a grid-laid scroll view to the nearest cell after each drag and keeps the vertical target
 * inside a band. On drag end, a swipe longer than Threshold on an enabled axis moves the test
 * point half a cell in the swipe's direction. getClosestPos then picks the nearest cell offset per
 * axis and clamps y between gapMin.y and the content height minus gapMax.y. Update eases the
 * content there over Duration along Curve. Dragging cancels a running ease, a finished ease zeroes
 * the scroll velocity, and Awake finds the ScrollRect or LoopScrollRect and the content's
 * GridLayoutGroup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Blaze;
using Blaze.UI;
using UnityEngine.EventSystems;
using Blaze.Logging;

public class ScrollMoveOnChild : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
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

    /// <summary>
    /// The y part keeps the snap target's y at or below the content height minus gapMax.y.
    /// </summary>
    public Vector2 gapMax = new Vector2(0, 550);
    /// <summary>
    /// gapMin.y is the lowest y the snap target may take.
    /// </summary>
    public Vector2 gapMin = Vector2.zero;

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
        // A new drag stops the ease so Update does not pull against the pointer.
        mIsTweening = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mIsTweening = true;
        mTweenProgress = 0;
        mTweenBeginPos = mContainer.anchoredPosition;
        mTweenBeginTime = Time.time;

        // With cellSize.y 150, spacing.y 10 and Threshold 35, an upward swipe of 80 on a vertical
        // view adds 75, so content at 40 is tested at 115 and snaps to 160 instead of 0.
        var delta = eventData.position - mBeginDragPos;
        Vector2 gapVector = new Vector2();
        if (Mathf.Abs(delta.x) > Threshold)
        {
            // Multiplying by 0 gives a disabled axis no push.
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

        if (mScrollRect != null)
        {
            mContainer = mScrollRect.content;
            mGrid = mContainer.GetComponent<GridLayoutGroup>();

            // Unrestricted keeps the scroll rect from clamping or springing the content back
            // against the snap ease.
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

    private Vector2 getClosestPos(Vector2 currentPos)
    {
        Vector2 closestPos = new Vector2();
        float closestGapX = float.PositiveInfinity, closestGapY = float.PositiveInfinity;
        // Candidate i is i steps of cell plus spacing, negative on x and positive on y. Each axis
        // keeps its own nearest candidate, and a tie keeps the lower index.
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


        // The upper bound is applied first, so when content height minus gapMax.y falls below
        // gapMin.y, the lower bound wins. For a height of 2000 and gapMax.y 550, a target of 1540
        // becomes 1450.
        if (closestPos.y > mContainer.rect.height - gapMax.y) 
        {
            closestPos.y = mContainer.rect.height - gapMax.y;
        }
        if (closestPos.y < gapMin.y) 
        {
            closestPos.y = gapMin.y;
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
            // Elapsed time over Duration, clamped to 0–1; a zero or negative Duration finishes at
            // once.
            mTweenProgress = Mathf.Clamp01((Time.time - mTweenBeginTime) / (Duration));
        }

        var pos = mContainer.anchoredPosition;
        // Curve must be assigned; Vector2.Lerp clamps the curve's output to 0–1.
        pos = Vector2.Lerp(mTweenBeginPos, mTweenEndPos, Curve.Evaluate(mTweenProgress));

        mContainer.anchoredPosition = pos;
        if (mTweenProgress >= 1)
        {
            mIsTweening = false;
            // Zeroing velocity stops leftover inertia from moving the content off the snapped
            // position.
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
    /// Falls back to the LoopScrollRect when no ScrollRect was found, matching Awake's order.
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
