/*
 * Configuration contracts listing types for XLua binding generation and GC optimization, plus
 * generation flags and member kinds for lazy binding.
 */
using System;
using System.Collections.Generic;

namespace XLua
{
    public interface GCOptimizeConfig
    {
        List<Type> TypeList { get; }

        /// <summary>
        /// Maps each type to a list of extra property names.
        /// </summary>
        Dictionary<Type, List<string>> AdditionalProperties { get; }
    }

    public interface GenConfig
    {
        List<Type> LuaCallCSharp { get; }

        List<Type> CSharpCallLua { get; }

        List<List<string>> BlackList { get; }
    }

    public enum GenFlag
    {
        No = 0,

        [Obsolete("use GCOptimizeAttribute instead")]
        GCOptimize = 1,
    }

    public enum LazyMemberTypes
    {
        Method = 0,
        FieldGet = 1,
        FieldSet = 2,
        PropertyGet = 3,
        PropertySet = 4,
        Event = 5,
    }
}
