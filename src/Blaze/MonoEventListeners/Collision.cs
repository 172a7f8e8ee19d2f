/*
 * Relays Unity's 3D collision enter, exit and stay messages to events that receive this GameObject
 * and Unity's collision data.
 */
using UnityEngine;
namespace Blaze.MonoEventListeners
{

    public class Collision : MonoBehaviour
    {
        #region Events
            public event CollisionEventHandler OnCollisionEnterEvent;
            public event CollisionEventHandler OnCollisionExitEvent;
            public event CollisionEventHandler OnCollisionStayEvent;
        #endregion
        /// <summary>
        /// The parameter type is written as UnityEngine.Collision because this class's own name
        /// would otherwise shadow Unity's type inside the namespace.
        /// </summary>
        void OnCollisionEnter(UnityEngine.Collision collision)
        {
            if (OnCollisionEnterEvent != null)
            {
                OnCollisionEnterEvent(this.gameObject, collision);
            }
        }

        void OnCollisionExit(UnityEngine.Collision collision)
        {
            if (OnCollisionExitEvent != null)
            {
                OnCollisionExitEvent(this.gameObject, collision);
            }
        }

        void OnCollisionStay(UnityEngine.Collision collision)
        {
            if (OnCollisionStayEvent != null)
            {
                OnCollisionStayEvent(this.gameObject, collision);
            }
        }
    }
}
