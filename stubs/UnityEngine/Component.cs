// Stand-in for UnityEngine.Component (Unity engine, not available here): a part of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        [ThreadStatic]
        internal static GameObject Creating;

        internal GameObject mGameObject = Creating;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject == null ? null : mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject == null ? base.name : mGameObject.name; }
            set
            {
                if (mGameObject == null)
                    base.name = value;
                else
                    mGameObject.name = value;
            }
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { mGameObject.GetComponentsInChildren(includeInactive, results); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return mGameObject.GetComponentInParent<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            mGameObject.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            mGameObject.SendMessage(methodName, null, options);
        }

        internal override void DestroyNow()
        {
            if (mDestroyed)
                return;
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (this is MonoBehaviour mb)
            {
                if (mGameObject.activeInHierarchy)
                    mb.Deactivate();
                mb.SendDestroy();
            }
            mGameObject.ComponentList.Remove(this);
            mDestroyed = true;
        }
    }
}
