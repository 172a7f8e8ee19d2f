/*
 * Caches the Lua functions on one Lua table by name, so repeated calls skip the table lookup. Each
 * Action or Func method looks the key up in mCache. On a miss it fetches the function from
 * LuaTable and stores it, then calls it with LuaTable as the first argument, in Lua method style.
 * LuaTable must be set before the first call. OnPut clears both the table and the cache, so a
 * pooled instance can serve another table.
 */
using System.Collections.Generic;
using Blaze.Pooling;
using XLua;

namespace Blaze.LuaExtensions
{
    public class FunctionCache : IPoolable
    {
        /// <summary>
        /// Keyed by function name. A name with no function on the table is stored as null.
        /// </summary>
        private readonly Dictionary<string, LuaFunction> mCache = new Dictionary<string, LuaFunction>(8);

        public LuaTable LuaTable { get; set; }

        public void OnGet()
        {
        }

        public void OnPut()
        {
            LuaTable = null;
            mCache.Clear();
        }

        public void Action<T>(string key, T content)
        {
            // Here a cached null counts as a hit, so the table is not asked again and the call
            // does nothing.
            if (!mCache.TryGetValue(key, out LuaFunction func))
            {
                func = LuaTable.Get<LuaFunction>(key);
                mCache[key] = func;
            }

            func?.Action(LuaTable, content);
        }

        public void Action(string key)
        {
            if (!mCache.TryGetValue(key, out LuaFunction func))
            {
                func = LuaTable.Get<LuaFunction>(key);
                mCache[key] = func;
            }

            func?.Action(LuaTable);
        }

        public void Action<T1, T2, T3>(string key, T1 a1, T2 a2, T3 a3)
        {
            if (!mCache.TryGetValue(key, out LuaFunction func))
            {
                func = LuaTable.Get<LuaFunction>(key);
                mCache[key] = LuaTable.Get<LuaFunction>(key);
            }

            func?.Action(LuaTable, a1, a2, a3);
        }

        public void Action<T1, T2, T3, T4>(string key, T1 a1, T2 a2, T3 a3, T4 a4)
        {
            // Unlike the overloads above, a cached null is looked up again, so a function set on
            // the table after the first call is found.
            if (!mCache.TryGetValue(key, out LuaFunction func) || func == null)
            {
                func = LuaTable.Get<LuaFunction>(key);
                mCache[key] = func;
            }

            func?.Action(LuaTable, a1, a2, a3, a4);
        }

        public void Action(string key, string[] content)
        {
            if (!mCache.TryGetValue(key, out LuaFunction func) || func == null)
            {
                func = LuaTable.Get<LuaFunction>(key);
                mCache[key] = func;
            }

            func?.Action(LuaTable, content);
        }

        public TResult Func<T1, TResult>(string key, T1 arg)
        {
            if (!mCache.TryGetValue(key, out LuaFunction func) || func == null)
            {
                func = LuaTable.Get<LuaFunction>(key);
                mCache[key] = func;
            }

            // With no function under key, the result is default(TResult), for example null for a
            // reference type or 0 for an int.
            if (func != null)
            {
                return func.Func<LuaTable, T1, TResult>(LuaTable, arg);
            }

            return default;
        }
    }
}
