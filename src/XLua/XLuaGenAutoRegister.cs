/*
 * Registers a delayed loader for each of seven C# types with the given Lua environment's object
 * translator, pairing each type with the __Register method of its generated wrap class, so no wrap
 * code runs during Init itself.
 */
using System;
using XLua.CSObjectWrap;

namespace XLua
{
    /// <summary>
    /// The generated wraps of this project: each type's __Register runs the first time Lua meets the type.
    /// </summary>
    public static class XLua_Gen_Initer_Register__
    {
        public static void Init(LuaEnv env)
        {
            ObjectTranslator translator = env.Translator;
            // A type left out of this list gets no loader from Init.
            translator.DelayWrapLoader(typeof(EProto.EProtoInStream), EProtoEProtoInStreamWrap.__Register);
            translator.DelayWrapLoader(typeof(EProto.EProtoOutStream), EProtoEProtoOutStreamWrap.__Register);
            translator.DelayWrapLoader(typeof(Fenralia.Platform.Core.ClientSession), FenraliaPlatformCoreClientSessionWrap.__Register);
            translator.DelayWrapLoader(typeof(Fenralia.Platform.Core.InOutStreamPool), FenraliaPlatformCoreInOutStreamPoolWrap.__Register);
            translator.DelayWrapLoader(typeof(Fenralia.Platform.Core.Protocols.DynamicHeaderReceiveFilter), FenraliaPlatformCoreProtocolsDynamicHeaderReceiveFilterWrap.__Register);
            translator.DelayWrapLoader(typeof(Fenralia.Platform.Core.Protocols.NetConstant), FenraliaPlatformCoreProtocolsNetConstantWrap.__Register);
            translator.DelayWrapLoader(typeof(WebViewObject), WebViewObjectWrap.__Register);
        }
    }
}
