/*
 * Relays Unity's mouse messages for this GameObject's collider as C# events, each passing the
 * GameObject. An event with no subscribers does nothing. Get returns the Mouse component already
 * on an object or adds one, so all listeners share one instance per object.
 */
using System;
using Blaze.MonoEventListeners;
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class Mouse : MonoBehaviour
    {
        public event EventHandler OnMouseDownEvent;
        public event EventHandler OnMouseDragEvent;
        public event EventHandler OnMouseEnterEvent;
        public event EventHandler OnMouseExitEvent;
        public event EventHandler OnMouseOverEvent;
        public event EventHandler OnMouseUpAsButtonEvent;
        public event EventHandler OnMouseUpEvent;

        public static Mouse Get(GameObject obj)
        {
            return obj.GetOrAddComponent<Mouse>();
        }

        private void OnMouseDown()
        {
            OnMouseDownEvent?.Invoke(gameObject);
        }

        private void OnMouseDrag()
        {
            OnMouseDragEvent?.Invoke(gameObject);
        }

        private void OnMouseEnter()
        {
            OnMouseEnterEvent?.Invoke(gameObject);
        }

        private void OnMouseExit()
        {
            OnMouseExitEvent?.Invoke(gameObject);
        }

        private void OnMouseOver()
        {
            OnMouseOverEvent?.Invoke(gameObject);
        }

        private void OnMouseUp()
        {
            OnMouseUpEvent?.Invoke(gameObject);
        }

        /// <summary>
        /// Unity sends this only when the button is released over the same collider it was pressed
        /// on.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            OnMouseUpAsButtonEvent?.Invoke(gameObject);
        }
    }
}
