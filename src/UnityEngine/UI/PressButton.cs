/*
 * Extends Button with UnityEvents for pointer down, up, enter and exit, plus an optional callback
 * that receives this GameObject on enter. Each override first runs Button's own handling, so
 * transitions and clicks still work, and then fires its event only while the button is active and
 * interactable.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/PressButton", 100)]
    public class PressButton : Button
    {
        private Button.ButtonClickedEvent m_onDown = new Button.ButtonClickedEvent();

        private ButtonClickedEvent m_onUp = new ButtonClickedEvent();

        private ButtonClickedEvent m_onExit = new ButtonClickedEvent();

        private ButtonClickedEvent m_onEnter = new ButtonClickedEvent();
        private System.Action<GameObject> m_onObjectEnter;

        public ButtonClickedEvent onDown
        {
            get { return m_onDown; }
        }

        public ButtonClickedEvent onUp
        {
            get { return m_onUp; }
        }

        public ButtonClickedEvent onExit
        {
            get { return m_onExit; }
        }

        public ButtonClickedEvent onEnter
        {
            get { return m_onEnter; }
        }

        public System.Action<GameObject> onObjectEnter
        {
            // Assigning replaces any earlier callback, and null turns it off.
            set { m_onObjectEnter = value; }
        }

        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            up();
        }

        public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            down();
        }
        public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            exit();
        }

        public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            enter();
        }

        private void down()
        {
            // Events are skipped on an inactive or non-interactable button, though the base
            // handler in OnPointerDown has already run.
            if (!IsActive() || !IsInteractable())
                return;
            m_onDown.Invoke();

            // A press also counts as an enter, so onEnter and the object callback fire again on
            // down even if the pointer has already entered.
            enter();
        }

        private void up()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_onUp.Invoke();
        }

        private void exit()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_onExit.Invoke();
        }

        private void enter()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_onEnter.Invoke();

            if (m_onObjectEnter != null)
            {
                m_onObjectEnter(gameObject);
            }
        }
    }


}
