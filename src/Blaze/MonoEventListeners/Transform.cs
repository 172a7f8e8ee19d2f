/*
 * Raises events that pass the GameObject when its children or its parent change. Within this
 * namespace Transform means this class rather than UnityEngine.Transform, so Get adds or reuses
 * the listener.
 */
using System;
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class Transform : MonoBehaviour
    {
        public event EventHandler OnTransformChildrenChangedEvent;
        public event EventHandler OnTransformParentChangedEvent;

        public static Transform Get(GameObject obj)
        {
            return obj.GetOrAddComponent<Transform>();
        }

        private void OnTransformChildrenChanged()
        {
            OnTransformChildrenChangedEvent?.Invoke(gameObject);
        }

        private void OnTransformParentChanged()
        {
            OnTransformParentChangedEvent?.Invoke(gameObject);
        }
    }
}
