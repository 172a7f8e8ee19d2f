/*
 * Passes each pointer click on this object to Target and drops the click while Target is null.
 * Unity does not serialize an interface field, so Target has to be set from code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Blaze.UI;

namespace IXSAVEX.UI
{
    [RequireComponent(typeof(RaycastBlocker))]
    public class PointerClickForwarder : MonoBehaviour, IPointerClickHandler
    {
        public IPointerClickHandler Target;
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Target != null)
            {
                Target.OnPointerClick(eventData);
            }
        }
    }
}
