/*
 * Shrinks a Button's transform by ScaleFactor while a pointer is held, and restores the original
 * scale when it is released, disabled or not interactable; colors are left alone. Pointer enter
 * and exit and the press position are tracked, so a release can call Button.OnPointerClick under
 * the same condition as ButtonStyle2. Update repaints when interactability changes or before the
 * first repaint.
 */
using Blaze;
using Blaze.Logging;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace IXSAVEX.UI
{
    public class ButtonStyle3 : ButtonStyleBase, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Used when OverrideScaleFactor is 0; for example, 0.95 turns a scale of 2 into 1.9.
        /// </summary>
        private const float mScaleFactor = 0.95f;
        public float OverrideScaleFactor;
        public float ScaleFactor
        {
            get
            {
                if (OverrideScaleFactor == 0)
                {
                    return mScaleFactor;
                }
                else
                {
                    return OverrideScaleFactor;
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            mIsPointerInside = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            mIsPointerInside = false;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            mIsPointerDown = true;
            mPointerDownPosition = eventData.position;
            updateState();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            mIsPointerDown = false;
            if (mPointerDownPosition == eventData.position && !mIsPointerInside && Input.touchCount <= 1)
            {
                mButton.OnPointerClick(eventData);
            }
            updateState();
        }

        private void Awake()
        {
            mButton = GetComponent<Button>();
            // Button's own transition is switched off so only the scale changes.
            mButton.transition = Selectable.Transition.None;
            mLastIsInteractable = mButton.IsInteractable();
            // The scale at Awake is the rest size that every state either restores or multiplies.
            mOriginalScale = transform.localScale;
        }

        private void OnDisable()
        {
            mIsPointerDown = false;
            // Releasing here keeps the button from staying shrunk after it is disabled mid-press.
            updateState();
        }

        private void OnApplicationFocus(bool b)
        {
            mIsPointerDown = false;
            // A focus change in either direction also drops the press.
            updateState();
        }

        private void Update()
        {
            bool curIsInteractable = mButton.IsInteractable();

            // Catches interactable changes made from outside, which send no pointer event.
            if (mLastIsInteractable != curIsInteractable || !mIsUpdated)
            {
                updateState();
            }
        }

        private void updateState()
        {
            bool isInteractable = mButton.IsInteractable();

            if (!isInteractable)
            {
                transform.localScale = mOriginalScale;
            }
            else if (mIsPointerDown)
            {
                transform.localScale = mOriginalScale * ScaleFactor;
            }
            else
            {
                transform.localScale = mOriginalScale;
            }

            mLastIsInteractable = isInteractable;
            mIsUpdated = true;
        }

        private bool mIsPointerInside;
        private bool mIsPointerDown;
        private Vector2 mPointerDownPosition;
        private Vector3 mOriginalScale;
        private bool mLastIsInteractable;
        private bool mIsUpdated;
        private Button mButton;
        private Blaze.Logging.Log mLogger = Blaze.LogManager.GetLogger(typeof(ButtonStyle2));
    }
}
