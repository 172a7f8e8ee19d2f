/*
 * Publishes the NetConstant values to Lua as fields of the class table, read e.g. as
 * NetConstant.PACKHEAD; the type itself cannot be constructed. Only the constants listed here are
 * exposed, and the eSpPack enum is not among them. A constant added to NetConstant stays invisible
 * to Lua until a RegisterObject line is added here.
 */
using System;
using XLua;
using Fenralia.Platform.Core.Protocols;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class FenraliaPlatformCoreProtocolsNetConstantWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(NetConstant);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 19, 0, 0);
            // Each value is pushed once during registration, so Lua holds copies of the
            // compile-time constants.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PACKHEAD", NetConstant.PACKHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "NOTHINGDOHEAD", NetConstant.NOTHINGDOHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PACEREQCLOSEHEAD", NetConstant.PACEREQCLOSEHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PACKACKCLOSEHEAD", NetConstant.PACKACKCLOSEHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "NOTIFYPEERHEAD", NetConstant.NOTIFYPEERHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RECONNECTHEAD", NetConstant.RECONNECTHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RECONNECTSUCHEAD", NetConstant.RECONNECTSUCHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RECONNECTFAILEDHEAD", NetConstant.RECONNECTFAILEDHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "FULLNEWHEAD", NetConstant.FULLNEWHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RECVNEWPACKNOHEAD", NetConstant.RECVNEWPACKNOHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ASKNEWPACKNOHEAD", NetConstant.ASKNEWPACKNOHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "SPECIALMAXHEAD", NetConstant.SPECIALMAXHEAD);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MAXPACKETNO", NetConstant.MAXPACKETNO);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PACKTNOCHA", NetConstant.PACKTNOCHA);
            // DEFAULT_MSG_MAX_SIZE is 256 * 1024 = 262144 bytes, the size ClientSession uses for
            // its local and receive buffers.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "DEFAULT_MSG_MAX_SIZE", NetConstant.DEFAULT_MSG_MAX_SIZE);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RECV_BUFFER_SIZE", NetConstant.RECV_BUFFER_SIZE);
            // Derived values: RECV_BUFFER_SIZE is 4096, so RECV_HALF_SIZE is 4096 / 2 = 2048, and
            // on the next line RECV_SWITCH_SIZE is 4096 / 4 = 1024.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RECV_HALF_SIZE", NetConstant.RECV_HALF_SIZE);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "RECV_SWITCH_SIZE", NetConstant.RECV_SWITCH_SIZE);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // NetConstant is a static class, so calling the type from Lua always ends in this
            // error.
            return LuaAPI.luaL_error(L, "Fenralia.Platform.Core.Protocols.NetConstant does not have a constructor!");
        }
    }
}
