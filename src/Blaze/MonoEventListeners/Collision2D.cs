/*
 * Relays Unity's 2D collision enter, exit and stay messages to events that receive this GameObject
 * and Unity's 2D collision data.
 */
using UnityEngine;

namespace Blaze.MonoEventListeners
{
    public class Collision2D : MonoBehaviour
    {
        #region Events
            public event Collision2DEventHandler OnCollisionEnter2DEvent;
            public event Collision2DEventHandler OnCollisionExit2DEvent;
            public event Collision2DEventHandler OnCollisionStay2DEvent;
        #endregion


        /// <summary>
        /// The fully qualified type is needed because this class is also named Collision2D and
        /// would shadow Unity's type here.
        /// </summary>
        void OnCollisionEnter2D(UnityEngine.Collision2D collision)
        {
            if (OnCollisionEnter2DEvent != null)
            {
                OnCollisionEnter2DEvent(this.gameObject, collision);
            }
        }

        void OnCollisionExit2D(UnityEngine.Collision2D collision)
        {
            if (OnCollisionExit2DEvent != null)
            {
                OnCollisionExit2DEvent(this.gameObject, collision);
            }
        }

        /// <summary>
        /// Unity sends the stay message again on each physics step while contact lasts, so handlers
        /// run repeatedly.
        /// </summary>
        void OnCollisionStay2D(UnityEngine.Collision2D collision)
        {
            if (OnCollisionStay2DEvent != null)
            {
                OnCollisionStay2DEvent(this.gameObject, collision);
            }
        }
    }
}
