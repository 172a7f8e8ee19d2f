/*
 * Gives a Button a pressed look: its non-text child Graphics darken and its transform shrinks by
 * ScaleFactor while held, and the original scale returns otherwise. It also tracks pointer enter
 * and exit and the press position, and on release it may call Button.OnPointerClick itself. It
 * repaints on the same triggers as ButtonStyle1: pointer events, disable, focus change, and an
 * Update check on interactability.
 */
using Assets.Scripts.Utility;
using Blaze;
using Blaze.Logging;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace IXSAVEX.UI
{
    public class ButtonStyle2 : ButtonStyleBase, IPointerEnterHandler, IPointerExitHandler
    {
        public float OverrideScaleFactor;
        public float ScaleFactor
        {
            get
            {
                // Zero means no override, so the default 0.95 applies and a scale of (1, 1, 1)
                // becomes (0.95, 0.95, 0.95) while pressed.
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
            // Stored so the release can be compared with where the press began.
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
            mButton.transition = Selectable.Transition.None;
            mLastIsInteractable = mButton.IsInteractable();
            // Captured once here. Every state restores or multiplies this value, so a scale set
            // elsewhere later is overwritten on the next repaint.
            mOriginalScale = transform.localScale;
        }

        private void OnDisable()
        {
            mIsPointerDown = false;
            // Clears a press left open when the object is disabled mid-touch.
            updateState();
        }

        private void OnApplicationFocus(bool b)
        {
            mIsPointerDown = false;
            updateState();
        }

        private void Update()
        {
            bool curIsInteractable = mButton.IsInteractable();

            if (mLastIsInteractable != curIsInteractable || !mIsUpdated)
            {
                updateState();
            }
        }

        private void updateState()
        {
            bool isInteractable = mButton.IsInteractable();

            // Includes this object itself and skips inactive children.
            Graphic[] graphics = GetComponentsInChildren<Graphic>();

            for (int i = 0; i < graphics.Length; i++)
            {
                // Text and TextMeshProUGUI keep their own colors.
                if (graphics[i].gameObject.GetComponent<Text>() != null || graphics[i].gameObject.GetComponent<TMPro.TextMeshProUGUI>() != null)
                {
                    continue;
                }

                if (!isInteractable)
                {
                    graphics[i].color = DarkerOnPressedColorBlock.disabledColor;
                    // Scale is set inside the loop, so if every child Graphic is text, the scale
                    // never changes.
                    transform.localScale = mOriginalScale;
                }
                else if (mIsPointerDown)
                {
                    graphics[i].color = DarkerOnPressedColorBlock.pressedColor;
                    transform.localScale = mOriginalScale * ScaleFactor;
                }
                else
                {
                    graphics[i].color = DarkerOnPressedColorBlock.normalColor;
                    transform.localScale = mOriginalScale;
                }

            }

            mLastIsInteractable = isInteractable;
            mIsUpdated = true;
        }

        private float mScaleFactor = 0.95f;
        private Vector2 mPointerDownPosition;
        private bool mIsPointerInside;
        private bool mIsPointerDown;
        private Vector3 mOriginalScale;
        private bool mLastIsInteractable;
        private bool mIsUpdated;
        private Button mButton;
        private Blaze.Logging.Log mLogger = Blaze.LogManager.GetLogger(typeof(ButtonStyle2));

    }
}
