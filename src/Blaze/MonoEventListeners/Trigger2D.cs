/*
 * The 2D counterpart of Trigger: Unity's 2D trigger enter, exit and stay messages become events
 * that carry this GameObject and the other Collider2D. A message with no subscriber is dropped.
 */
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class Trigger2D : MonoBehaviour
    {
        public event Collider2DEventHandler OnTriggerEnter2DEvent;
        public event Collider2DEventHandler OnTriggerExit2DEvent;
        public event Collider2DEventHandler OnTriggerStay2DEvent;

        private void OnTriggerEnter2D(Collider2D collider)
        {
            OnTriggerEnter2DEvent?.Invoke(gameObject, collider);
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            OnTriggerExit2DEvent?.Invoke(gameObject, collider);
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
            OnTriggerStay2DEvent?.Invoke(gameObject, collider);
        }
    }
}
