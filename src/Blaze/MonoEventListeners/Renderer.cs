/*
 * Relays Unity's visibility messages as events that pass the GameObject. Get reuses an existing
 * component or adds one, and within this namespace Renderer means this class rather than
 * UnityEngine.Renderer.
 */
using System;
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class Renderer : MonoBehaviour
    {
        public event EventHandler OnBecameInvisibleEvent;
        public event EventHandler OnBecameVisibleEvent;

        public static Renderer Get(GameObject obj)
        {
            return obj.GetOrAddComponent<Renderer>();
        }

        private void OnBecameInvisible()
        {
            OnBecameInvisibleEvent?.Invoke(gameObject);
        }

        private void OnBecameVisible()
        {
            OnBecameVisibleEvent?.Invoke(gameObject);
        }
    }
}
