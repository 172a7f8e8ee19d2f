// Stands in for XLua's LuaTable.
using System;

namespace XLua
{
    public partial class LuaTable : LuaBase
    {
        internal LuaTable(LuaEnv env, IntPtr L, int index) : base(env, L, index)
        {
        }

        public TValue Get<TValue>(string key)
        {
            return Get<string, TValue>(key);
        }

        public TValue Get<TKey, TValue>(TKey key)
        {
            IntPtr L = state;
            int top = LuaNative.lua_gettop(L);
            luaEnv.translator.pushHelper(L, "get");
            push(L);
            luaEnv.translator.Push(L, key);
            luaEnv.checkCall(L, 2, 1, top);
            TValue value = luaEnv.translator.Get<TValue>(L, -1);
            LuaNative.lua_settop(L, top);
            return value;
        }

        public T GetInPath<T>(string path)
        {
            IntPtr L = state;
            int top = LuaNative.lua_gettop(L);
            luaEnv.translator.pushHelper(L, "getpath");
            push(L);
            LuaNative.PushString(L, path);
            luaEnv.checkCall(L, 2, 1, top);
            T value = luaEnv.translator.Get<T>(L, -1);
            LuaNative.lua_settop(L, top);
            return value;
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            IntPtr L = state;
            int top = LuaNative.lua_gettop(L);
            luaEnv.translator.pushHelper(L, "set");
            push(L);
            luaEnv.translator.Push(L, key);
            luaEnv.translator.Push(L, value);
            luaEnv.checkCall(L, 3, 0, top);
            LuaNative.lua_settop(L, top);
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            IntPtr L = state;
            push(L);
            metaTable.push(L);
            LuaNative.lua_setmetatable(L, -2);
            LuaNative.Pop(L, 1);
        }

        public int Length
        {
            get
            {
                IntPtr L = state;
                push(L);
                int length = (int)LuaNative.lua_rawlen(L, -1);
                LuaNative.Pop(L, 1);
                return length;
            }
        }

        public override string ToString()
        {
            return "table :" + luaReference;
        }
    }
}
