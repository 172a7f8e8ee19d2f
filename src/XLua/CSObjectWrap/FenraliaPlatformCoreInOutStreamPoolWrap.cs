/*
 * Exposes the static InOutStreamPool to Lua as class functions. Lua can fetch an InStream or
 * OutStream, hand one back, or clear the pool, but cannot construct the pool type. Each callback
 * calls the matching static member and turns an exception into a Lua error carrying its text.
 */
using System;
using XLua;
using Fenralia.Platform.Core;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class FenraliaPlatformCoreInOutStreamPoolWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(InOutStreamPool);
            // All instance counts are zero because only static functions are exposed; nothing is
            // placed on the instance table.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 6, 0, 0);
            // Class functions are called with a dot, e.g. InOutStreamPool.GetInStream(), so there
            // is no self, and arguments start at slot 1.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Clear", _m_Clear_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetInStream", _m_GetInStream_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetOutStream", _m_GetOutStream_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PutInStream", _m_PutInStream_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PutOutStream", _m_PutOutStream_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // Always raises an error, so calling the type from Lua never yields an instance.
            return LuaAPI.luaL_error(L, "Fenralia.Platform.Core.InOutStreamPool does not have a constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Clear_xlua_st_(RealStatePtr L)
        {
            try
            {
                // Takes no arguments and returns none to Lua.
                InOutStreamPool.Clear();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetInStream_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                InOutStream.InStream stream = InOutStreamPool.GetInStream();
                // The stream is pushed as a C# object reference, which Lua can later pass back
                // through PutInStream.
                translator.Push(L, stream);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetOutStream_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                InOutStream.OutStream stream = InOutStreamPool.GetOutStream();
                translator.Push(L, stream);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_PutInStream_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the stream rather than a self value, because PutInStream is static;
                // GetObject converts it to the InStream type.
                InOutStream.InStream stream = (InOutStream.InStream)translator.GetObject(L, 1, typeof(InOutStream.InStream));
                InOutStreamPool.PutInStream(stream);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_PutOutStream_xlua_st_(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Mirror of PutInStream for output streams. Pairing each GetOutStream with one
                // PutOutStream is up to the Lua caller.
                InOutStream.OutStream stream = (InOutStream.OutStream)translator.GetObject(L, 1, typeof(InOutStream.OutStream));
                InOutStreamPool.PutOutStream(stream);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
