/*
 * Raises OnGUIEvent with this GameObject each time Unity calls OnGUI, which can be several times a
 * frame; Get reuses an existing component.
 */
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class GUI: MonoBehaviour
    {
        #region Event
            public event EventHandler OnGUIEvent;
        #endregion
        public static GUI Get(GameObject obj)
        {
            return obj.GetOrAddComponent<GUI>();
        }

        void OnGUI()
        {
            if (OnGUIEvent != null)
            {
                OnGUIEvent(this.gameObject);
            }
        }
    }
}
