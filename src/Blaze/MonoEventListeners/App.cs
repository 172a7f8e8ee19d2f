/*
 * Forwards Unity's application focus, pause and quit messages to C# events, passing this
 * GameObject as the sender and, for focus and pause, the flag Unity supplies. Get reuses a
 * component already on the object or adds one, so repeated calls share one listener.
 */
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class App : MonoBehaviour
    {
        #region Events
            public event BooleanEventHandler OnApplicationFocusEvent;
            public event BooleanEventHandler OnApplicationPauseEvent;
            public event EventHandler OnApplicationQuitEvent;
        #endregion

        public static App Get(GameObject obj)
        {
            return obj.GetOrAddComponent<App>();
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // An event with no subscribers is null, so this check skips the call instead of
            // throwing.
            if (OnApplicationFocusEvent != null)
            {
                OnApplicationFocusEvent(this.gameObject, hasFocus);
            }
        }

        void OnApplicationPause(bool isPause)
        {
            if (OnApplicationPauseEvent != null)
            {
                OnApplicationPauseEvent(this.gameObject, isPause);
            }
        }

        void OnApplicationQuit()
        {
            if (OnApplicationQuitEvent != null)
            {
                OnApplicationQuitEvent(this.gameObject);
            }
        }
    }
}
