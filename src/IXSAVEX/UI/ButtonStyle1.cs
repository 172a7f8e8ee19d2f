/*
 * Recolors every active Graphic under a Button from the shared color block: disabled when it is
 * not interactable, pressed while a pointer is held, and normal otherwise. Pointer events,
 * disabling and focus changes set the pressed flag and repaint at once. Update repaints only when
 * interactability has changed or no repaint has happened yet.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace IXSAVEX.UI
{
    public class ButtonStyle1 : ButtonStyleBase
    {
        public override void OnPointerDown(PointerEventData eventData)
        {
            mIsPointerDown = true;
            updateState();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            mIsPointerDown = false;
            updateState();
        }

        private void Awake()
        {
            mButton = GetComponent<Button>();
            // Button's own color transition is turned off so it does not compete with these
            // colors.
            mButton.transition = Selectable.Transition.None;
            // Starting from the opposite value makes the first Update see a change.
            mLastIsInteractable = !mButton.IsInteractable();
        }

        private void OnDisable()
        {
            mIsPointerDown = false;
            // Clearing the flag here keeps the button from staying dark when it is disabled or
            // loses focus mid-press.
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

            Graphic[] graphics = GetComponentsInChildren<Graphic>();

            for (int i = 0; i < graphics.Length; i++)
            {
                if (!isInteractable)
                {
                    graphics[i].color = DarkerOnPressedColorBlock.disabledColor;
                }
                else if (mIsPointerDown)
                {
                    graphics[i].color = DarkerOnPressedColorBlock.pressedColor;
                }
                else
                {
                    graphics[i].color = DarkerOnPressedColorBlock.normalColor;
                }
            }

            mLastIsInteractable = isInteractable;
            mIsUpdated = true;
        }

        private bool mIsPointerDown;
        private Button mButton;
        private bool mLastIsInteractable;
        private bool mIsUpdated;
    }
}
