using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Blaze.UI
{
    /// <summary>
    /// A scroll view that keeps only the cells near its viewport: cells come from and go back to
    /// handler, and the axis overrides (GetSize, GetDimension, GetVector, UpdateItems) of a subclass
    /// decide when rows are added or removed at either end. The content is anchored at the start
    /// edge of the viewport and its cells are placed in rows along the axis.
    /// </summary>
    public abstract class LoopScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public ILoopScrollRectHandler handler;
        /// <summary>Number of items; a negative count means no end.</summary>
        public int totalCount;
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;

        protected float contentSpacing;
        protected GridLayoutGroup m_GridLayout;
        protected int directionSign;
        protected float threshold;
        protected int itemTypeStart;
        protected int itemTypeEnd;

        private readonly List<RectTransform> mCells = new List<RectTransform>();
        private float mContentSize;
        private bool mDragging;
        private bool mSettingFromScrollbar;
        private Vector2 mVelocity;
        private Vector2 mFrameDrag;

        public Vector2 velocity
        {
            get { return mVelocity; }
            set { mVelocity = value; }
        }

        /// <summary>The index of the first item shown.</summary>
        public int firstItemIndex
        {
            get { return itemTypeStart; }
        }

        /// <summary>The cells shown now, in item order.</summary>
        public IList<RectTransform> cells
        {
            get { return mCells.AsReadOnly(); }
        }

        protected abstract float GetSize(RectTransform item);

        protected abstract float GetDimension(Vector2 vector);

        protected abstract Vector2 GetVector(float value);

        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        private bool isVerticalAxis
        {
            get { return GetDimension(new Vector2(0, 1)) != 0; }
        }

        private RectTransform viewRect
        {
            get { return viewport != null ? viewport : (RectTransform)transform; }
        }

        private int columns
        {
            get
            {
                if (m_GridLayout != null && m_GridLayout.constraint != GridLayoutGroup.Constraint.Flexible)
                {
                    return Mathf.Max(1, m_GridLayout.constraintCount);
                }
                return 1;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            m_GridLayout = content.GetComponent<GridLayoutGroup>();
            if (m_GridLayout != null)
            {
                contentSpacing = GetDimension(m_GridLayout.spacing);
            }
            else
            {
                var group = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                contentSpacing = group != null ? group.spacing : 0;
            }
            // The content hangs from the start edge of the viewport, so growing at the end never
            // moves the cells already shown.
            var anchorMin = content.anchorMin;
            var anchorMax = content.anchorMax;
            var pivot = content.pivot;
            if (isVerticalAxis)
            {
                anchorMin.y = anchorMax.y = pivot.y = 1;
            }
            else
            {
                anchorMin.x = anchorMax.x = pivot.x = 0;
            }
            content.anchorMin = anchorMin;
            content.anchorMax = anchorMax;
            content.pivot = pivot;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (horizontalScrollbar != null)
            {
                horizontalScrollbar.onValueChanged.AddListener(SetNormalizedPosition);
            }
            if (verticalScrollbar != null)
            {
                verticalScrollbar.onValueChanged.AddListener(SetNormalizedPosition);
            }
        }

        protected override void OnDisable()
        {
            if (horizontalScrollbar != null)
            {
                horizontalScrollbar.onValueChanged.RemoveListener(SetNormalizedPosition);
            }
            if (verticalScrollbar != null)
            {
                verticalScrollbar.onValueChanged.RemoveListener(SetNormalizedPosition);
            }
            mDragging = false;
            base.OnDisable();
        }

        /// <summary>Returns every cell and shows the items from startIdx (its row) on.</summary>
        public void RefillCells(int startIdx = 0)
        {
            ClearCells();
            startIdx = Mathf.Max(0, startIdx);
            if (totalCount >= 0)
            {
                startIdx = Mathf.Min(startIdx, Mathf.Max(0, totalCount - 1));
            }
            startIdx -= startIdx % columns;
            itemTypeStart = itemTypeEnd = startIdx;
            content.anchoredPosition = content.anchoredPosition - GetVector(GetDimension(content.anchoredPosition));
            UpdateBounds();
        }

        /// <summary>Returns every cell to the handler.</summary>
        public void ClearCells()
        {
            foreach (var cell in mCells)
            {
                handler.OnScrollCellPut(cell);
            }
            mCells.Clear();
            itemTypeStart = itemTypeEnd = 0;
            SetContentSize(0);
        }

        /// <summary>Updates the shown cells of the items that are visible now.</summary>
        public void RefreshCells()
        {
            for (int i = 0; i < mCells.Count; i++)
            {
                handler.OnScrollCellUpdate(mCells[i], itemTypeStart + i);
            }
        }

        /// <summary>Adds a row after the last one; returns its size, 0 at the end of the items.</summary>
        protected float NewItemAtEnd()
        {
            if (totalCount >= 0 && itemTypeEnd >= totalCount)
            {
                return 0;
            }
            RectTransform first = null;
            for (int c = 0; c < columns && (totalCount < 0 || itemTypeEnd < totalCount); c++)
            {
                var cell = CreateCell(itemTypeEnd);
                mCells.Add(cell);
                itemTypeEnd++;
                first = first ?? cell;
            }
            var size = GetSize(first);
            threshold = Mathf.Max(threshold, size * 1.5f);
            SetContentSize(mContentSize + size);
            LayoutCells();
            return size;
        }

        /// <summary>Adds a row before the first one; returns its size, 0 at the first item.</summary>
        protected float NewItemAtStart()
        {
            if (totalCount >= 0 && itemTypeStart <= 0)
            {
                return 0;
            }
            var count = columns;
            var row = new List<RectTransform>();
            for (int i = 0; i < count; i++)
            {
                row.Add(CreateCell(itemTypeStart - count + i));
            }
            mCells.InsertRange(0, row);
            itemTypeStart -= count;
            var size = GetSize(row[0]);
            threshold = Mathf.Max(threshold, size * 1.5f);
            SetContentSize(mContentSize + size);
            // The cells already shown stay where they are on screen.
            content.anchoredPosition = content.anchoredPosition + GetVector(-directionSign * size);
            LayoutCells();
            return size;
        }

        /// <summary>Removes the first row; returns its size, 0 when only one row is left.</summary>
        protected float DeleteItemAtStart()
        {
            if (mCells.Count <= columns)
            {
                return 0;
            }
            var size = GetSize(mCells[0]);
            for (int i = 0; i < columns; i++)
            {
                handler.OnScrollCellPut(mCells[0]);
                mCells.RemoveAt(0);
                itemTypeStart++;
            }
            SetContentSize(mContentSize - size);
            content.anchoredPosition = content.anchoredPosition - GetVector(-directionSign * size);
            LayoutCells();
            return size;
        }

        /// <summary>Removes the last row; returns its size, 0 when only one row is left.</summary>
        protected float DeleteItemAtEnd()
        {
            if (mCells.Count <= columns)
            {
                return 0;
            }
            var count = (itemTypeEnd - itemTypeStart) % columns;
            if (count == 0)
            {
                count = columns;
            }
            var size = GetSize(mCells[mCells.Count - count]);
            for (int i = 0; i < count; i++)
            {
                handler.OnScrollCellPut(mCells[mCells.Count - 1]);
                mCells.RemoveAt(mCells.Count - 1);
                itemTypeEnd--;
            }
            SetContentSize(mContentSize - size);
            LayoutCells();
            return size;
        }

        private RectTransform CreateCell(int index)
        {
            var cell = handler.OnScrollCellGet(index);
            if (cell.parent != content)
            {
                cell.SetParent(content, false);
            }
            handler.OnScrollCellUpdate(cell, index);
            return cell;
        }

        private void SetContentSize(float size)
        {
            mContentSize = Mathf.Max(0, size);
            content.SetSizeWithCurrentAnchors(isVerticalAxis ? RectTransform.Axis.Vertical : RectTransform.Axis.Horizontal, mContentSize);
        }

        /// <summary>
        /// Places the cells row by row from the start edge of the content (what a layout group
        /// does in the engine); in a grid, cells take the cell size and sit in their column.
        /// </summary>
        private void LayoutCells()
        {
            float offset = 0;
            int cols = columns;
            for (int i = 0; i < mCells.Count; i += cols)
            {
                for (int c = 0; c < cols && i + c < mCells.Count; c++)
                {
                    var cell = mCells[i + c];
                    var anchorMin = cell.anchorMin;
                    var anchorMax = cell.anchorMax;
                    var pivot = cell.pivot;
                    var pos = cell.anchoredPosition;
                    if (isVerticalAxis)
                    {
                        anchorMin.y = anchorMax.y = pivot.y = 1;
                        pos.y = -offset;
                        if (m_GridLayout != null)
                        {
                            anchorMin.x = anchorMax.x = pivot.x = 0;
                            pos.x = c * (m_GridLayout.cellSize.x + m_GridLayout.spacing.x);
                        }
                    }
                    else
                    {
                        anchorMin.x = anchorMax.x = pivot.x = 0;
                        pos.x = offset;
                        if (m_GridLayout != null)
                        {
                            anchorMin.y = anchorMax.y = pivot.y = 1;
                            pos.y = -c * (m_GridLayout.cellSize.y + m_GridLayout.spacing.y);
                        }
                    }
                    cell.anchorMin = anchorMin;
                    cell.anchorMax = anchorMax;
                    cell.pivot = pivot;
                    if (m_GridLayout != null)
                    {
                        cell.sizeDelta = m_GridLayout.cellSize;
                    }
                    cell.anchoredPosition = pos;
                }
                offset += GetSize(mCells[i]);
            }
        }

        /// <summary>The viewport in its own space.</summary>
        protected Bounds GetViewBounds()
        {
            var r = viewRect.rect;
            return new Bounds(new Vector3(r.center.x, r.center.y, 0), new Vector3(r.width, r.height, 0));
        }

        /// <summary>The content in the viewport's space (the content is a child of the viewport).</summary>
        protected Bounds GetContentBounds()
        {
            var vr = viewRect.rect;
            var anchor = new Vector2(
                vr.xMin + vr.width * Mathf.Lerp(content.anchorMin.x, content.anchorMax.x, content.pivot.x),
                vr.yMin + vr.height * Mathf.Lerp(content.anchorMin.y, content.anchorMax.y, content.pivot.y));
            var pivotPos = anchor + content.anchoredPosition;
            var cr = content.rect;
            var min = pivotPos + cr.min;
            var max = pivotPos + cr.max;
            return new Bounds(new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, 0), new Vector3(max.x - min.x, max.y - min.y, 0));
        }

        /// <summary>Adds and removes rows until the viewport is covered (bounded number of passes).</summary>
        protected void UpdateBounds()
        {
            if (handler == null || content == null)
            {
                return;
            }
            for (int pass = 0; pass < 64; pass++)
            {
                if (!UpdateItems(GetViewBounds(), GetContentBounds()))
                {
                    break;
                }
            }
        }

        /// <summary>How far the content must move along the axis to stay within the items' ends.</summary>
        private float CalculateOffset()
        {
            var view = GetViewBounds();
            var bounds = GetContentBounds();
            bool atStart = totalCount < 0 ? false : itemTypeStart <= 0;
            bool atEnd = totalCount >= 0 && itemTypeEnd >= totalCount;
            if (isVerticalAxis)
            {
                // Positive moves the content up.
                if (atStart && bounds.max.y < view.max.y)
                {
                    return view.max.y - bounds.max.y;
                }
                if (atEnd && bounds.min.y > view.min.y)
                {
                    // A list shorter than the viewport stays at its start.
                    var gap = bounds.min.y - view.min.y;
                    return -(atStart ? Mathf.Min(gap, Mathf.Max(0, bounds.max.y - view.max.y)) : gap);
                }
            }
            else
            {
                // Positive moves the content right.
                if (atStart && bounds.min.x > view.min.x)
                {
                    return view.min.x - bounds.min.x;
                }
                if (atEnd && bounds.max.x < view.max.x)
                {
                    var gap = view.max.x - bounds.max.x;
                    return atStart ? Mathf.Min(gap, Mathf.Max(0, view.min.x - bounds.min.x)) : gap;
                }
            }
            return 0;
        }

        private void MoveContent(float amount)
        {
            if (amount == 0)
            {
                return;
            }
            content.anchoredPosition = content.anchoredPosition + GetVector(amount);
            UpdateBounds();
        }

        private Vector2 AxisDelta(Vector2 delta)
        {
            return GetVector(GetDimension(delta));
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            mVelocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            mDragging = IsActive();
        }

        /// <summary>Moves the content with the pointer along the axis and fills or trims rows.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!mDragging)
            {
                return;
            }
            var delta = AxisDelta(eventData.delta);
            mFrameDrag += delta;
            MoveContent(GetDimension(delta));
            if (movementType == MovementType.Clamped)
            {
                MoveContent(CalculateOffset());
            }
            if (Time.unscaledDeltaTime > 0)
            {
                mVelocity = delta / Time.unscaledDeltaTime;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            mDragging = false;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            var delta = data.scrollDelta;
            // Wheel up (positive y) shows earlier items.
            delta.y *= -1;
            MoveContent(GetDimension(AxisDelta(delta * scrollSensitivity)));
            if (movementType != MovementType.Unrestricted)
            {
                MoveContent(CalculateOffset());
            }
        }

        /// <summary>
        /// Scrolls to a position between the first (0) and the last (1) items; the scrollbars call
        /// it when their value changes.
        /// </summary>
        public void SetNormalizedPosition(float value)
        {
            if (mSettingFromScrollbar || handler == null || totalCount <= 0)
            {
                return;
            }
            mSettingFromScrollbar = true;
            if (mCells.Count == 0)
            {
                RefillCells(0);
            }
            var rowSize = mCells.Count > 0 ? GetSize(mCells[0]) : 0;
            var viewSize = GetDimension(GetViewBounds().size);
            var rows = (totalCount + columns - 1) / columns;
            var scrollLength = rows * rowSize - viewSize;
            if (rowSize > 0 && scrollLength > 0)
            {
                var pos = Mathf.Clamp01(value) * scrollLength;
                var startRow = Mathf.Min(rows - 1, (int)(pos / rowSize));
                RefillCells(startRow * columns);
                MoveContent(-directionSign * (pos - startRow * rowSize));
            }
            mVelocity = Vector2.zero;
            mSettingFromScrollbar = false;
        }

        /// <summary>Runs inertia, keeps the content within the items' ends and fills the viewport.</summary>
        protected virtual void LateUpdate()
        {
            if (content == null || handler == null)
            {
                return;
            }
            var dt = Time.unscaledDeltaTime;
            if (mDragging && dt > 0)
            {
                // Eases toward this frame's drag, so a drag held still ends with no fling.
                mVelocity = Vector2.Lerp(mVelocity, mFrameDrag / dt, dt * 10);
            }
            mFrameDrag = Vector2.zero;
            if (!mDragging && dt > 0)
            {
                if (inertia && mVelocity != Vector2.zero)
                {
                    MoveContent(GetDimension(mVelocity) * dt);
                    mVelocity *= Mathf.Pow(decelerationRate, dt);
                    if (Mathf.Abs(GetDimension(mVelocity)) < 1)
                    {
                        mVelocity = Vector2.zero;
                    }
                }
                else
                {
                    mVelocity = Vector2.zero;
                }
                if (movementType != MovementType.Unrestricted)
                {
                    var offset = CalculateOffset();
                    if (offset != 0)
                    {
                        MoveContent(offset);
                        mVelocity = Vector2.zero;
                    }
                }
            }
            UpdateBounds();
        }
    }
}
