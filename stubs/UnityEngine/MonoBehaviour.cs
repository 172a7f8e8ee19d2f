// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available here): scripts; the frame loop (Player) sends their messages and runs their coroutines.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool mAwakeCalled;
        internal bool mStartCalled;
        internal bool mEnableCalled;
        internal bool mDestroySent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new System.NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            Player.Schedule(this, methodName, time);
        }

        // The GameObject became active in the hierarchy (or the script was added to an active one).
        internal void Activate()
        {
            if (!mAwakeCalled)
            {
                mAwakeCalled = true;
                Messages.Send(this, "Awake");
                if (!this)
                    return;
            }
            if (mEnabled && !mEnableCalled && gameObject.activeInHierarchy)
            {
                mEnableCalled = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (mEnableCalled)
            {
                mEnableCalled = false;
                Messages.Send(this, "OnDisable");
            }
            Coroutine.StopAll(this);
        }

        internal void EnabledChanged()
        {
            if (mEnabled)
            {
                Activate();
            }
            else if (mEnableCalled)
            {
                mEnableCalled = false;
                Messages.Send(this, "OnDisable");
            }
        }

        internal void SendDestroy()
        {
            if (mDestroySent)
                return;
            mDestroySent = true;
            Coroutine.StopAll(this);
            Player.CancelInvoke(this, null);
            if (mAwakeCalled)
                Messages.Send(this, "OnDestroy");
        }
    }
}
