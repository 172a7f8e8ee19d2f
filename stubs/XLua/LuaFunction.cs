// Stands in for XLua's LuaFunction: calls from C# into a Lua function.
using System;

namespace XLua
{
    public partial class LuaFunction : LuaBase
    {
        internal LuaFunction(LuaEnv env, IntPtr L, int index) : base(env, L, index)
        {
        }

        public object[] Call(params object[] args)
        {
            int top = begin();
            IntPtr L = state;
            if (args != null)
            {
                foreach (object arg in args)
                    luaEnv.translator.Push(L, arg);
            }
            return luaEnv.callTop(L, args == null ? 0 : args.Length, top);
        }

        private T call<T>(int nargs, int top)
        {
            IntPtr L = state;
            luaEnv.checkCall(L, nargs, 1, top);
            T result = luaEnv.translator.Get<T>(L, -1);
            LuaNative.lua_settop(L, top);
            return result;
        }

        private int begin()
        {
            luaEnv.ReleasePending();
            IntPtr L = state;
            int top = LuaNative.lua_gettop(L);
            push(L);
            return top;
        }

        private void arg<T>(T a)
        {
            luaEnv.translator.Push(luaEnv.L, a);
        }

        public void Action<T>(T a)
        {
            int top = begin();
            arg(a);
            call<object>(1, top);
        }

        public void Action<T1, T2>(T1 a1, T2 a2)
        {
            int top = begin();
            arg(a1);
            arg(a2);
            call<object>(2, top);
        }

        public void Action<T1, T2, T3>(T1 a1, T2 a2, T3 a3)
        {
            int top = begin();
            arg(a1);
            arg(a2);
            arg(a3);
            call<object>(3, top);
        }

        public void Action<T1, T2, T3, T4>(T1 a1, T2 a2, T3 a3, T4 a4)
        {
            int top = begin();
            arg(a1);
            arg(a2);
            arg(a3);
            arg(a4);
            call<object>(4, top);
        }

        public void Action<T1, T2, T3, T4, T5>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5)
        {
            int top = begin();
            arg(a1);
            arg(a2);
            arg(a3);
            arg(a4);
            arg(a5);
            call<object>(5, top);
        }

        public TResult Func<TResult>()
        {
            int top = begin();
            return call<TResult>(0, top);
        }

        public TResult Func<T1, T2, TResult>(T1 a1, T2 a2)
        {
            int top = begin();
            arg(a1);
            arg(a2);
            return call<TResult>(2, top);
        }

        public override string ToString()
        {
            return "function :" + luaReference;
        }
    }
}
