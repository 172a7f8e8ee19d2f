// Stands in for XLua's LuaBase: a registry reference to a Lua value, released on Dispose or collection.
using System;

namespace XLua
{
    public abstract partial class LuaBase : IDisposable
    {
        protected bool disposed;
        protected readonly int luaReference;
        protected readonly LuaEnv luaEnv;

        internal LuaBase(LuaEnv env, IntPtr L, int index)
        {
            luaEnv = env;
            LuaNative.lua_pushvalue(L, index);
            luaReference = LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX);
        }

        ~LuaBase()
        {
            if (!disposed)
                luaEnv.QueueRelease(luaReference);
        }

        /// <summary>
        /// The env's state; a value whose env was disposed (e.g. by a reload) refuses to run.
        /// </summary>
        internal IntPtr state
        {
            get
            {
                if (luaEnv.IsDisposed)
                    throw new InvalidOperationException("the LuaEnv of this Lua value has been disposed");
                return luaEnv.L;
            }
        }

        internal void push(IntPtr L)
        {
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, luaReference);
        }

        public virtual void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            GC.SuppressFinalize(this);
            if (!luaEnv.IsDisposed)
                LuaNative.luaL_unref(luaEnv.L, LuaNative.LUA_REGISTRYINDEX, luaReference);
        }

        public override bool Equals(object o)
        {
            LuaBase other = o as LuaBase;
            if (other == null || other.luaEnv != luaEnv || luaEnv.IsDisposed)
                return false;
            IntPtr L = luaEnv.L;
            push(L);
            other.push(L);
            bool equal = LuaNative.lua_rawequal(L, -1, -2) != 0;
            LuaNative.Pop(L, 2);
            return equal;
        }

        public override int GetHashCode()
        {
            if (luaEnv.IsDisposed)
                return luaReference;
            IntPtr L = luaEnv.L;
            push(L);
            int hash = LuaNative.lua_topointer(L, -1).GetHashCode();
            LuaNative.Pop(L, 1);
            return hash;
        }
    }
}
