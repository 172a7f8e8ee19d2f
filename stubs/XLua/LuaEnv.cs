// Stands in for XLua's LuaEnv: one Lua 5.4 state (KeraLua), with CS.*, require loaders and builtins.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using XLua.LuaDLL;

namespace XLua
{
    public partial class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        // Lua-side runtime: the wrapper that raises a C# function's error after it returned,
        // the index/newindex builders for C# types, protected get/set, CS.* and the searcher.
        private const string InitScript = @"
local ERR = ...
local rawequal, error, select, setmetatable, rawset, type = rawequal, error, select, setmetatable, rawset, type
local function chk(...)
    if rawequal((...), ERR) then error((select(2, ...)), 0) end
    return ...
end
local H = {}
function H.wrap(f) return function(...) return chk(f(...)) end end
function H.make_index(methods, getters, fallback)
    return function(obj, key)
        local m = methods[key]
        if m ~= nil then return m end
        local g = getters[key]
        if g ~= nil then return g(obj) end
        local v, cache = fallback(obj, key)
        if cache then methods[key] = v end
        return v
    end
end
function H.make_newindex(setters, fallback)
    return function(obj, key, value)
        local s = setters[key]
        if s ~= nil then return s(obj, value) end
        return fallback(obj, key, value)
    end
end
function H.get(t, k) return t[k] end
function H.set(t, k, v) t[k] = v end
function H.getpath(t, path)
    for part in string.gmatch(path, '[^%.]+') do
        if t == nil then return nil end
        t = t[part]
    end
    return t
end
function H.init(import, searcher)
    local function ns(path)
        return setmetatable({}, {__index = function(t, k)
            if type(k) ~= 'string' then return nil end
            local full = path and (path .. '.' .. k) or k
            local v = import(full)
            if v == nil then v = ns(full) end
            rawset(t, k, v)
            return v
        end})
    end
    CS = ns(nil)
    typeof = function(cls) return cls.UnderlyingSystemType end
    table.insert(package.searchers, 2, searcher)
end
return H
";

        private readonly KeraLua.Lua mState;
        internal readonly IntPtr L;
        internal readonly ObjectTranslator translator;
        private readonly List<CustomLoader> mLoaders = new List<CustomLoader>();
        private readonly Dictionary<string, lua_CSFunction> mBuiltins = new Dictionary<string, lua_CSFunction>();
        private readonly ConcurrentQueue<int> mReleased = new ConcurrentQueue<int>();
        private readonly Dictionary<string, Type> mTypes = new Dictionary<string, Type>();
        private bool mDisposed;

        public LuaEnv()
        {
            mState = new KeraLua.Lua(true);
            L = mState.Handle;
            translator = new ObjectTranslator(this, L);
            ObjectTranslatorPool.Instance.Add(L, translator);

            LuaNative.lua_createtable(L, 0, 0);
            LuaNative.lua_pushvalue(L, -1);
            translator.ErrorRef = LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX);
            if (LuaNative.Load(L, Encoding.UTF8.GetBytes(InitScript), "=xlua") != 0)
                throw new LuaException(LuaNative.ToStringRaw(L, -1));
            LuaNative.lua_rotate(L, -2, 1);
            LuaNative.PCall(L, 1, 1, 0);
            translator.HelpersRef = LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX);

            LuaNative.lua_createtable(L, 0, 0);
            LuaNative.lua_createtable(L, 0, 1);
            LuaNative.PushString(L, "__mode");
            LuaNative.PushString(L, "v");
            LuaNative.lua_rawset(L, -3);
            LuaNative.lua_setmetatable(L, -2);
            translator.CacheRef = LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX);
            LuaNative.lua_createtable(L, 0, 0);
            translator.WrappedRef = LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX);

            LuaNative.lua_settop(L, 0);
            translator.pushHelper(L, "init");
            translator.PushCSFunction(L, import);
            translator.PushCSFunction(L, searcher);
            checkCall(L, 2, 0, 0);

            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, LuaNative.LUA_RIDX_GLOBALS);
            Global = new LuaTable(this, L, -1);
            LuaNative.PushString(L, "debug");
            LuaNative.lua_rawget(L, -2);
            LuaNative.PushString(L, "traceback");
            LuaNative.lua_rawget(L, -2);
            translator.TracebackRef = LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX);
            LuaNative.lua_settop(L, 0);
        }

        public LuaTable Global { get; private set; }

        internal ObjectTranslator Translator => translator;

        internal bool IsDisposed => mDisposed;

        public void AddLoader(CustomLoader loader)
        {
            mLoaders.Add(loader);
        }

        public void AddBuildin(string name, lua_CSFunction initer)
        {
            mBuiltins[name] = initer;
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return DoString(Encoding.UTF8.GetBytes(chunk), chunkName, env);
        }

        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
        {
            if (mDisposed)
                throw new InvalidOperationException("the LuaEnv has been disposed");
            ReleasePending();
            int top = LuaNative.lua_gettop(L);
            try
            {
                if (LuaNative.Load(L, chunk, chunkName) != 0)
                    throw new LuaException(LuaNative.ToStringRaw(L, -1));
                if (env != null)
                {
                    env.push(L);
                    LuaNative.lua_setupvalue(L, -2, 1);
                }
                return callTop(L, 0, top);
            }
            finally
            {
                LuaNative.lua_settop(L, top);
            }
        }

        public LuaTable NewTable()
        {
            LuaNative.lua_createtable(L, 0, 0);
            LuaTable table = new LuaTable(this, L, -1);
            LuaNative.Pop(L, 1);
            return table;
        }

        /// <summary>
        /// Unlike XLua, whose LuaEnv.Dispose throws InvalidOperationException while C# delegates
        /// bound to Lua functions are still alive, this stub closes the state whether or not such
        /// delegates exist.
        /// </summary>
        public void Dispose()
        {
            if (mDisposed)
                return;
            mDisposed = true;
            mState.Dispose();
            ObjectTranslatorPool.Instance.Remove(L);
        }

        internal void QueueRelease(int reference)
        {
            if (!mDisposed)
                mReleased.Enqueue(reference);
        }

        internal void ReleasePending()
        {
            int reference;
            while (!mDisposed && mReleased.TryDequeue(out reference))
                LuaNative.luaL_unref(L, LuaNative.LUA_REGISTRYINDEX, reference);
        }

        /// <summary>
        /// Calls the function below nargs arguments with a traceback handler; returns every result.
        /// </summary>
        internal object[] callTop(IntPtr L, int nargs, int top)
        {
            int func = LuaNative.lua_gettop(L) - nargs;
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, translator.TracebackRef);
            LuaNative.lua_rotate(L, func, 1);
            if (LuaNative.PCall(L, nargs, LuaNative.LUA_MULTRET, func) != 0)
            {
                string message = LuaNative.ToStringRaw(L, -1) ?? translator.GetObject(L, -1, typeof(object))?.ToString();
                LuaNative.lua_settop(L, top);
                throw new LuaException(message);
            }
            int n = LuaNative.lua_gettop(L) - func;
            object[] results = new object[n];
            for (int i = 0; i < n; i++)
                results[i] = translator.GetObject(L, func + 1 + i, typeof(object));
            LuaNative.lua_settop(L, top);
            return results;
        }

        internal void checkCall(IntPtr L, int nargs, int nresults, int top)
        {
            int func = LuaNative.lua_gettop(L) - nargs;
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, translator.TracebackRef);
            LuaNative.lua_rotate(L, func, 1);
            if (LuaNative.PCall(L, nargs, nresults, func) != 0)
            {
                string message = LuaNative.ToStringRaw(L, -1);
                LuaNative.lua_settop(L, top);
                throw new LuaException(message);
            }
            LuaNative.lua_rotate(L, func, -1);
            LuaNative.Pop(L, 1);
        }

        private int import(IntPtr L)
        {
            string name = Lua.lua_tostring(L, 1);
            Type type = findType(name);
            if (type == null)
                return 0;
            translator.PushClassTable(L, type);
            return 1;
        }

        private Type findType(string name)
        {
            Type type;
            if (mTypes.TryGetValue(name, out type))
                return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name, false);
                if (type != null && type.IsPublic)
                    break;
                type = null;
            }
            mTypes[name] = type;
            return type;
        }

        /// <summary>
        /// package.searchers[2]: the builtins, then the custom loaders in the order they were added.
        /// </summary>
        private int searcher(IntPtr L)
        {
            string name = Lua.lua_tostring(L, 1);
            lua_CSFunction builtin;
            if (name != null && mBuiltins.TryGetValue(name, out builtin))
            {
                translator.PushCSFunction(L, builtin);
                LuaNative.PushString(L, ":builtin");
                return 2;
            }
            foreach (CustomLoader loader in mLoaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes == null)
                    continue;
                if (LuaNative.Load(L, bytes, "@" + path) != 0)
                    return Lua.luaL_error(L, "error loading module " + name + " from CustomLoader, " + LuaNative.ToStringRaw(L, -1));
                LuaNative.PushString(L, path);
                return 2;
            }
            LuaNative.PushString(L, "\n\tno such file '" + name + "' in CustomLoaders!");
            return 1;
        }
    }
}
