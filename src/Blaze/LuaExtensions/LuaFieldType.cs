/*
 * Field kinds numbered 0 to 3, then 7 to 9 from LuaTable on.
 */
using System;
using UnityEngine;

namespace Blaze.LuaExtensions
{
    public enum LuaFieldType
    {
        GameObject,
        String,
        Number,
        Boolean,
        LuaTable = 7,
        Component,
        Asset,
    }
}
