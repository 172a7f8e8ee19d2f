using UnityEngine;
using UnityEngine.EventSystems;

namespace Blaze.UI
{
    [AddComponentMenu("SRF/UI/Unselectable")]
    public sealed class Unselectable : MonoBehaviour, ISelectHandler
    {
        private bool _suspectedSelected;

        /// <summary>
        /// Raised when object is selected - consumes event and performs null-select
        /// </summary>
        public void OnSelect(BaseEventData eventData)
        {
            _suspectedSelected = true;
        }

        /// <summary>
        /// Deselection waits until Update because the EventSystem rejects a selection change made
        /// during its own select callback.
        /// </summary>
        private void Update()
        { // Monitor and perform deselection if required
            if (!_suspectedSelected)
                return;

            // Clears only if still selected, keeping any newer selection.
            if (EventSystem.current.currentSelectedGameObject == gameObject)
                EventSystem.current.SetSelectedGameObject(null);

            _suspectedSelected = false;
        }
    }
}
