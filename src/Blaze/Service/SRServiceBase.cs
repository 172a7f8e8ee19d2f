using UnityEngine;

namespace Blaze.Service
{
    /// <summary>
    /// A service living on a GameObject. It registers itself with SRServiceManager under T when it
    /// wakes and leaves the registry when it is destroyed.
    /// </summary>
    public abstract class SRServiceBase<T> : MonoBehaviour where T : class
    {
        protected virtual void Awake()
        {
            SRServiceManager.RegisterService(typeof(T), this);
        }

        protected virtual void OnDestroy()
        {
            SRServiceManager.UnRegisterService(typeof(T), this);
        }
    }
}
