using System.Collections;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Blaze.Service
{
    /// <summary>
    ///     Loads services that depend on other async services. This waits until all dependencies are 'loaded'
    ///     before triggering its loaded event.
    /// </summary>
    /// <typeparam name="T">
    ///     The type of service the implementing class is. (This is needed to set the service in the
    ///     lookup).
    /// </typeparam>
    public abstract class SRDependencyServiceBase<T> : SRServiceBase<T>, IAsyncService where T : class
    {
        private bool _isLoaded;

        /// <summary>
        ///     The service types that are dependencies for this service.
        /// </summary>
        protected abstract System.Type[] Dependencies { get; }

        /// <summary>
        ///     Returns true if the service has been loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
        }

        /// <summary>
        /// Calls are dropped at compile time unless ENABLE_LOGGING is defined, and their arguments
        /// are not evaluated.
        /// </summary>
        [Conditional("ENABLE_LOGGING")]
        private void Log(string msg, UnityEngine.Object target)
        {
            Debug.Log(msg, target);
        }

        protected void Start()
        {
            StartCoroutine(LoadDependencies());
        }

        /// <summary>
        ///     Allows other classes to do things after dependencies are loaded.
        /// </summary>
        protected virtual void OnLoaded()
        {
        }



        private IEnumerator LoadDependencies()
        {
            // Counts this service as loading until every dependency is ready.
            SRServiceManager.LoadingCount++;
            foreach (var d in Dependencies)
            {
                var service = SRServiceManager.GetService(d);
                if (service == null)
                {
                    Debug.LogError("[Service] Could not resolve dependency (" + d.Name + ")");
                    enabled = false;
                    SRServiceManager.LoadingCount--;
                    // IsLoaded stays false, so services that wait on this one keep waiting.
                    yield break;
                }

                var asyncService = service as IAsyncService;
                if (asyncService != null)
                {
                    // Waits one frame at a time until the async dependency reports loaded.
                    while (!(asyncService).IsLoaded)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            // Set before OnLoaded runs, so overrides already see IsLoaded as true.
            _isLoaded = true;
            SRServiceManager.LoadingCount--;
            OnLoaded();
        }
    }
}
