/*
 * Exposes DynamicHeaderReceiveFilter to Lua through a parameterless constructor and the instance
 * methods Filter, Reset and ResolvePackage, each of which takes the filter from slot 1. Filter's
 * out parameter becomes a second Lua return value, so Lua receives the package and the leftover
 * count together. Exceptions become Lua errors carrying the C# exception text.
 */
using System;
using XLua;
using Fenralia.Platform.Core.Protocols;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class FenraliaPlatformCoreProtocolsDynamicHeaderReceiveFilterWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(DynamicHeaderReceiveFilter);
            // The 3 matches the three METHOD_IDX registrations; no getters or setters are exposed.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 0, 0);

            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Filter", _m_Filter);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reset", _m_Reset);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ResolvePackage", _m_ResolvePackage);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Accepts only a one-value stack, the parameterless call; anything else reaches
                // the argument error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    DynamicHeaderReceiveFilter filter = new DynamicHeaderReceiveFilter();
                    translator.Push(L, filter);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Fenralia.Platform.Core.Protocols.DynamicHeaderReceiveFilter constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Filter(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DynamicHeaderReceiveFilter filter = (DynamicHeaderReceiveFilter)translator.FastGetCSObj(L, 1);
                // Slot 2 must convert to a SuperSocket BufferList. Lua has no native form of it,
                // so the value is a C# object that Lua already holds.
                SuperSocket.ProtoBase.BufferList bufferList = (SuperSocket.ProtoBase.BufferList)translator.GetObject(L, 2, typeof(SuperSocket.ProtoBase.BufferList));
                int rest;
                PackageInfo package = filter.Filter(bufferList, out rest);
                translator.Push(L, package);
                // Pushed after the package, so Lua reads local pkg, rest = filter:Filter(list);
                // the return of 2 tells Lua how many values to take.
                LuaAPI.xlua_pushinteger(L, rest);
                return 2;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Reset(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DynamicHeaderReceiveFilter filter = (DynamicHeaderReceiveFilter)translator.FastGetCSObj(L, 1);
                // Takes no Lua arguments beyond the filter and returns no results.
                filter.Reset();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_ResolvePackage(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DynamicHeaderReceiveFilter filter = (DynamicHeaderReceiveFilter)translator.FastGetCSObj(L, 1);
                // Slot 2 is taken as a SuperSocket IBufferStream, and the resulting PackageInfo is
                // the single Lua result.
                SuperSocket.ProtoBase.IBufferStream stream = (SuperSocket.ProtoBase.IBufferStream)translator.GetObject(L, 2, typeof(SuperSocket.ProtoBase.IBufferStream));
                PackageInfo package = filter.ResolvePackage(stream);
                translator.Push(L, package);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
