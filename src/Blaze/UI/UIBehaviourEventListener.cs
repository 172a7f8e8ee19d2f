/*
 * Exposes a RectTransform's dimension changes as a UnityEvent: Get returns the listener via
 * GetOrAddComponent, and Unity's OnRectTransformDimensionsChange callback raises
 * DimensionsChanged.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace Blaze.UI
{
    public class UIBehaviourEventListener : UIBehaviour
    {
        public UnityEvent   DimensionsChanged = new UnityEvent();
        public static UIBehaviourEventListener Get(GameObject gameObject)
        {
            return gameObject.GetOrAddComponent<UIBehaviourEventListener>();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (DimensionsChanged != null)
                DimensionsChanged.Invoke();
        }
    }
}
