// Stands in for XLua's native bindings: the Lua 5.4 C API of KeraLua's liblua54, called directly.
using System;
using System.Runtime.InteropServices;

namespace XLua
{
    internal static partial class LuaNative
    {
        private const string Lib = "lua54";

        public const int LUA_REGISTRYINDEX = -1000000 - 1000;
        public const int LUA_RIDX_MAINTHREAD = 1;
        public const int LUA_RIDX_GLOBALS = 2;
        public const int LUA_MULTRET = -1;

        public static int UpValueIndex(int i)
        {
            return LUA_REGISTRYINDEX - i;
        }

        [DllImport(Lib)] public static extern int lua_checkstack(IntPtr L, int n);
        [DllImport(Lib)] public static extern int lua_gettop(IntPtr L);
        [DllImport(Lib)] public static extern void lua_settop(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(Lib)] public static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(Lib)] public static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_type(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_isnumber(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_isinteger(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_toboolean(IntPtr L, int idx);
        [DllImport(Lib)] public static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(Lib)] public static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(Lib)] public static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(Lib)] public static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(Lib)] public static extern IntPtr lua_tothread(IntPtr L, int idx);
        [DllImport(Lib)] public static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(Lib)] public static extern UIntPtr lua_rawlen(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_rawequal(IntPtr L, int a, int b);
        [DllImport(Lib)] public static extern void lua_pushnil(IntPtr L);
        [DllImport(Lib)] public static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(Lib)] public static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(Lib)] public static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(Lib)] public static extern void lua_pushboolean(IntPtr L, int b);
        [DllImport(Lib)] public static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(Lib)] public static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(Lib)] public static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(Lib)] public static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(Lib)] public static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(Lib)] public static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(Lib)] public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
        [DllImport(Lib)] public static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(Lib)] public static extern int lua_next(IntPtr L, int idx);
        [DllImport(Lib)] public static extern IntPtr lua_setupvalue(IntPtr L, int funcindex, int n);
        [DllImport(Lib)] public static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int msgh, IntPtr ctx, IntPtr k);
        [DllImport(Lib)] public static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr sz, string name, string mode);
        [DllImport(Lib)] public static extern int luaL_ref(IntPtr L, int t);
        [DllImport(Lib)] public static extern void luaL_unref(IntPtr L, int t, int r);

        public static void Pop(IntPtr L, int n)
        {
            lua_settop(L, -n - 1);
        }

        public static int PCall(IntPtr L, int nargs, int nresults, int msgh)
        {
            return lua_pcallk(L, nargs, nresults, msgh, IntPtr.Zero, IntPtr.Zero);
        }

        public static void PushString(IntPtr L, string s)
        {
            if (s == null)
            {
                lua_pushnil(L);
                return;
            }
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
            lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
        }

        public static byte[] ToBytes(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = lua_tolstring(L, idx, out len);
            if (p == IntPtr.Zero)
                return null;
            byte[] bytes = new byte[(int)len];
            Marshal.Copy(p, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string ToStringRaw(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = lua_tolstring(L, idx, out len);
            if (p == IntPtr.Zero)
                return null;
            return Marshal.PtrToStringUTF8(p, (int)len);
        }

        public static int Load(IntPtr L, byte[] chunk, string name)
        {
            int start = chunk.Length >= 3 && chunk[0] == 0xEF && chunk[1] == 0xBB && chunk[2] == 0xBF ? 3 : 0;
            if (start > 0)
            {
                byte[] rest = new byte[chunk.Length - start];
                Array.Copy(chunk, start, rest, 0, rest.Length);
                chunk = rest;
            }
            // Mode "t" accepts only source text, so a precompiled binary chunk fails to load in
            // this stub, while XLua's own loader passes no mode and also takes bytecode.
            return luaL_loadbufferx(L, chunk, (UIntPtr)chunk.Length, name, "t");
        }
    }
}
