/*
 * Both methods hand out cached yield instructions. End-of-frame uses one shared object, and
 * WaitForSeconds is cached per exact float key, so 0.5f and 0.50001f get separate entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Blaze
{
    /// <summary>
    /// Shared yield instructions, so a coroutine's loop does not allocate one per iteration.
    /// </summary>
    public static class YielderFactory
    {
        private static readonly WaitForEndOfFrame mWaitForEndOfFrame = new WaitForEndOfFrame();
        /// <summary>
        /// Gains one entry per distinct duration and never removes any.
        /// </summary>
        private static readonly Dictionary<float, WaitForSeconds> mWaitForSeconds = new Dictionary<float, WaitForSeconds>();

        public static WaitForEndOfFrame WaitForEndOfFrame()
        {
            return mWaitForEndOfFrame;
        }

        public static WaitForSeconds WaitForSeconds(float seconds)
        {
            WaitForSeconds result;
            if (!mWaitForSeconds.TryGetValue(seconds, out result))
            {
                result = new WaitForSeconds(seconds);
                mWaitForSeconds[seconds] = result;
            }
            return result;
        }
    }
}
