/*
 * Forwards a GameObject's trigger callbacks to UnityEvents that scripts can subscribe to. Get
 * reuses an existing listener or adds one. Each event is created lazily on first access through
 * its property, and the callbacks invoke only events already created, so an event nobody has
 * touched is skipped. OnDestroy clears every listener.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Blaze
{
    public class CollisionEventListener : MonoBehaviour
    {

        TriggerEvent mTriggerEnter;
        TriggerEvent mTriggerExit;
        /// <summary>
        /// Backs TriggerStay; OnTriggerStay reads this field directly, so it stays null until the
        /// property is first read.
        /// </summary>
        TriggerEvent mTriggerStaty;

        public TriggerEvent TriggerEnter
        {
            get
            {
                if (mTriggerEnter == null)
                {
                    mTriggerEnter = new TriggerEvent();
                }
                return mTriggerEnter;
            }
        }

        public TriggerEvent TriggerExit
        {
            get
            {
                if (mTriggerExit == null)
                {
                    mTriggerExit = new TriggerEvent();
                }
                return mTriggerExit;
            }
        }

        public TriggerEvent TriggerStay
        {
            get
            {
                if (mTriggerStaty == null)
                {
                    mTriggerStaty = new TriggerEvent();
                }
                return mTriggerStaty;
            }
        }

        public static CollisionEventListener Get(GameObject target)
        {
            // Returns the existing listener if the object has one, so repeated calls share the
            // same events.
            return target.GetOrAddComponent<CollisionEventListener>();
        }

        void OnDestroy()
        {
            // The getters create any missing event before clearing, so these calls never see null.
            TriggerEnter.RemoveAllListeners();
            TriggerExit.RemoveAllListeners();
            TriggerStay.RemoveAllListeners();
        }

        void OnTriggerEnter(Collider other)
        {
            if (mTriggerEnter != null)
            {
                mTriggerEnter.Invoke(other);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (mTriggerExit != null)
            {
                mTriggerExit.Invoke(other);
            }
        }

        void OnTriggerStay(Collider other)
        {
            if (mTriggerStaty != null)
            {
                mTriggerStaty.Invoke(other);
            }
        }

        /// <summary>
        /// A non-generic subclass of UnityEvent&lt;Collider&gt;, so the event type can be
        /// serialized.
        /// </summary>
        [System.Serializable]
        public class TriggerEvent : UnityEvent<Collider>
        {
        }
    }
}
