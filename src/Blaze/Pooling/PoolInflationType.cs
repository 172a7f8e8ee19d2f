/*
 * Two inflation modes, with Increment as 0 and Double as 1.
 */
using Blaze.Logging;
using UnityEngine;

namespace Blaze.Pooling
{
    public enum PoolInflationType
    {
        Increment = 0,
        Double = 1,
    }
}
