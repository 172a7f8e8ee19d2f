/*
 * One serialized field for Lua injection: K is the key, and T selects whether V, V1 or V2 holds
 * the value, with booleans kept in V2.
 */
using System;
using UnityEngine;

namespace Blaze.LuaExtensions
{
    [Serializable]
    public struct LuaFieldPair
    {
        public string K;
        public UnityEngine.Object V;
        public string V1;
        public float V2;
        public LuaFieldType T;

        public void ClearValues()
        {
            V = null;
            V1 = null;
            V2 = 0;
        }
    }
}
