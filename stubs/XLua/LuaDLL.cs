// Stands in for XLua's LuaDLL.Lua: the managed C API forms that the generated wraps and src call.
using System;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static partial class Lua
    {
        public static int lua_gettop(IntPtr L)
        {
            return LuaNative.lua_gettop(L);
        }

        public static void lua_settop(IntPtr L, int newTop)
        {
            LuaNative.lua_settop(L, newTop);
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)LuaNative.lua_type(L, index);
        }

        public static bool lua_isnil(IntPtr L, int index)
        {
            return LuaNative.lua_type(L, index) == (int)LuaTypes.LUA_TNIL;
        }

        public static bool lua_isnumber(IntPtr L, int index)
        {
            return LuaNative.lua_isnumber(L, index) != 0;
        }

        public static bool lua_toboolean(IntPtr L, int index)
        {
            return LuaNative.lua_toboolean(L, index) != 0;
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return LuaNative.lua_tonumberx(L, index, IntPtr.Zero);
        }

        /// <summary>
        /// Null unless the value is a string or a number.
        /// </summary>
        public static string lua_tostring(IntPtr L, int index)
        {
            int t = LuaNative.lua_type(L, index);
            if (t != (int)LuaTypes.LUA_TSTRING && t != (int)LuaTypes.LUA_TNUMBER)
                return null;
            return LuaNative.ToStringRaw(L, index);
        }

        public static byte[] lua_tobytes(IntPtr L, int index)
        {
            if (LuaNative.lua_type(L, index) != (int)LuaTypes.LUA_TSTRING)
                return null;
            return LuaNative.ToBytes(L, index);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            LuaNative.lua_pushboolean(L, value ? 1 : 0);
        }

        public static void lua_pushnumber(IntPtr L, double number)
        {
            LuaNative.lua_pushnumber(L, number);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            LuaNative.PushString(L, str);
        }

        public static void lua_pushstring(IntPtr L, byte[] str)
        {
            if (str == null)
                LuaNative.lua_pushnil(L);
            else
                LuaNative.lua_pushlstring(L, str, (UIntPtr)str.Length);
        }

        /// <summary>
        /// Pushes the message and marks the running C# function as failed: the Lua-side wrapper
        /// raises it once the function has returned, so no Lua error unwinds through managed frames.
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            if (translator != null)
                translator.SetPendingError(message);
            LuaNative.PushString(L, message);
            return -1;
        }

        public static long lua_toint64(IntPtr L, int index)
        {
            if (LuaNative.lua_isinteger(L, index) != 0)
                return LuaNative.lua_tointegerx(L, index, IntPtr.Zero);
            return (long)LuaNative.lua_tonumberx(L, index, IntPtr.Zero);
        }

        public static ulong lua_touint64(IntPtr L, int index)
        {
            if (LuaNative.lua_isinteger(L, index) != 0)
                return (ulong)LuaNative.lua_tointegerx(L, index, IntPtr.Zero);
            return (ulong)LuaNative.lua_tonumberx(L, index, IntPtr.Zero);
        }

        public static void lua_pushint64(IntPtr L, long n)
        {
            LuaNative.lua_pushinteger(L, n);
        }

        public static void lua_pushuint64(IntPtr L, ulong n)
        {
            LuaNative.lua_pushinteger(L, (long)n);
        }

        public static int xlua_tointeger(IntPtr L, int index)
        {
            return (int)LuaNative.lua_tointegerx(L, index, IntPtr.Zero);
        }

        public static uint xlua_touint(IntPtr L, int index)
        {
            return (uint)LuaNative.lua_tointegerx(L, index, IntPtr.Zero);
        }

        public static void xlua_pushinteger(IntPtr L, int n)
        {
            LuaNative.lua_pushinteger(L, n);
        }

        public static void xlua_pushuint(IntPtr L, uint n)
        {
            LuaNative.lua_pushinteger(L, n);
        }

        public static bool xlua_is_eq_str(IntPtr L, int index, string str)
        {
            if (LuaNative.lua_type(L, index) != (int)LuaTypes.LUA_TSTRING)
                return false;
            return LuaNative.ToStringRaw(L, index) == str;
        }
    }
}
