using System.Collections;
using UnityEngine;

namespace Blaze
{
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on the persistent BlazeEngine.
    /// </summary>
    public static class CoroutineManager
    {
        public static Coroutine StartNew(IEnumerator routine)
        {
            return BlazeEngine.Instance.StartCoroutine(routine);
        }

        public static void Stop(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                BlazeEngine.Instance.StopCoroutine(coroutine);
            }
        }
    }
}
