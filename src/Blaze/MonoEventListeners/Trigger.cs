/*
 * Relays Unity's 3D trigger enter, exit and stay messages as events that pass this GameObject and
 * the other collider. Unlike the other listeners it has no Get, so it is added like any component.
 */
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class Trigger : MonoBehaviour
    {
        public event ColliderEventHandler OnTriggerEnterEvent;
        public event ColliderEventHandler OnTriggerExitEvent;
        public event ColliderEventHandler OnTriggerStayEvent;

        private void OnTriggerEnter(Collider collider)
        {
            OnTriggerEnterEvent?.Invoke(gameObject, collider);
        }

        private void OnTriggerExit(Collider collider)
        {
            OnTriggerExitEvent?.Invoke(gameObject, collider);
        }

        private void OnTriggerStay(Collider collider)
        {
            OnTriggerStayEvent?.Invoke(gameObject, collider);
        }
    }
}
