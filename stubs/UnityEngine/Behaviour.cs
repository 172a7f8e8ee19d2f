// Stand-in for UnityEngine.Behaviour (Unity engine, not available here): a component that can be enabled or disabled.
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                if (this is MonoBehaviour mb && !mDestroyed && gameObject != null && gameObject.activeInHierarchy)
                    mb.EnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
