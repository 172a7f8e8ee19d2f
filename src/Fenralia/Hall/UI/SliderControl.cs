/*
 * Snaps a LoopScrollRect's horizontal scrollbar to whole items. A drag that is long or fast enough
 * moves the item index by one, and Update then eases the scrollbar value toward index times step
 * size. Starting a new drag cancels any easing in progress. With fewer than two items, easing and
 * step updates are skipped.
 */
using Blaze;
using Blaze.Logging;
using Blaze.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenralia.Hall.UI
{
    public class SliderControl : MonoBehaviour,IBeginDragHandler, IDragHandler,IEndDragHandler
    {
        private readonly static Log mLogger = LogManager.GetLogger(typeof(SliderControl));
        public float moveSpeed = 1;
        public float smotthTime = 0.1f;
        public float speedThreshold = 20;
        public float moveDistance= 4;

        private LoopScrollRect m_ScrollRect;
        private Scrollbar m_Scrollbar;

        private float m_TargetValue = 0;
        private bool m_NeedMove = false;
        private float m_MoveSpeed;
        private float m_StepSize;
        private int m_Index = 0;
        /// <summary>
        /// Set in Start to the grid cell width divided by moveDistance. For example, a 400-wide
        /// cell with moveDistance 4 needs a 100-pixel drag.
        /// </summary>
        private float distanceThreshold;
        private Vector2 m_BeginDragPos;


        public void OnBeginDrag(PointerEventData eventData)
        {
            m_BeginDragPos = eventData.position;
            UpdateStepSize();
        }
        public void OnDrag(PointerEventData eventData)
        {
            m_NeedMove = false;
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            var dis = eventData.position - m_BeginDragPos;
            var speed = eventData.delta;
            // speed is only the last pointer movement before release, so a quick flick passes even
            // when the total distance is short.
            if (Mathf.Abs(dis.x) >= distanceThreshold || Mathf.Abs(speed.x) >= speedThreshold)
            {
                // Dragging right (positive x) moves to the previous item. Mathf.Sign returns 1 for
                // zero, so a flick with no net distance also moves back one item.
                m_Index += Mathf.Sign(dis.x) > 0 ? -1 : 1;
                if (m_Index<0)
                {
                    m_Index = 0;
                }
                if (m_Index>m_ScrollRect.totalCount - 1)
                {
                    m_Index = m_ScrollRect.totalCount - 1;
                }
            }

            // Resetting the SmoothDamp velocity makes each snap start from rest.
            m_MoveSpeed = 0;
            m_NeedMove = true;
            m_TargetValue = m_Index * m_StepSize;
        }



        private void Awake()
        {
            m_ScrollRect = GetComponent<LoopScrollRect>();
            m_Scrollbar = m_ScrollRect.horizontalScrollbar;

            if (m_ScrollRect==null||m_Scrollbar==null)
            {
                mLogger.Error("[CenterOnChild]No ScrollRect");
                return;
            }
        }

        private void Start()
        {
            distanceThreshold = m_ScrollRect.content.GetComponent<GridLayoutGroup>().cellSize.x / moveDistance;
        }

        void Update()
        {

            if (!CheckAvail())
            {
                return;
            }
            if (m_NeedMove)
            {
                // Within 0.001 of the target, the value is set exactly and easing stops, because
                // SmoothDamp only approaches the target.
                if (Mathf.Abs(m_Scrollbar.value - m_TargetValue) < 0.001f)
                {
                    m_Scrollbar.value = m_TargetValue;
                    m_NeedMove = false;
                    return;
                }
                m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, m_TargetValue, ref m_MoveSpeed, smotthTime);
            }

        }


        public int GetIndex()
        {
            return m_Index;
        }
        /// <summary>
        /// Jumps straight to the index, with no easing and no clamping to the item range.
        /// </summary>
        public void SetIndex(int index)
        {
            m_Index = index;
            UpdateStepSize();
            m_TargetValue = m_Index * m_StepSize;
            m_Scrollbar.value = m_TargetValue;
        }

        private void UpdateStepSize()
        {
            if (!CheckAvail())
            {
                return;
            }
            // With 5 items the step is 1/4 = 0.25, so index 3 maps to a scrollbar value of 0.75.
            m_StepSize = 1f / (m_ScrollRect.totalCount - 1);
        }

        private bool CheckAvail()
        {
            return m_ScrollRect.totalCount > 1;
        }
    }
}
