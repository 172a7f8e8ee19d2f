/*
 * Exposes Unity's overloaded null check, which also treats destroyed objects as null.
 */
using UnityEngine;

namespace Blaze.LuaExtensions
{
    public static class UnityEngineObjectExtention
    {
        public static bool IsNull(this Object o) {
            return o == null;
        }
    }
}
