/*
 * Exposes ClientSession to Lua through xLua. __Register installs the instance methods, the
 * property getters, one setter and a constructor. Each callback takes the session from Lua stack
 * slot 1, reads any further arguments from the next slots, calls the C# member and pushes its
 * results. Events are registered as methods that take an operator string and a handler, so Lua
 * adds or removes C# handlers but does not raise events. Every callback turns a thrown C#
 * exception into a Lua error carrying the exception text.
 */
using System;
using XLua;
using Fenralia.Platform.Core;
using Fenralia.Platform.Core.Protocols;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class FenraliaPlatformCoreClientSessionWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(ClientSession);
            // The counts 11, 6 and 1 match the method, getter and setter registrations that
            // follow, so adding or removing a member means updating both.
            Utils.BeginObjectRegister(type, L, translator, 0, 11, 6, 1);

            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Dispose", _m_Dispose);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginConnect", _m_BeginConnect);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginConnectForIOS", _m_BeginConnectForIOS);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Close", _m_Close);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "CollectDebugInfo", _m_CollectDebugInfo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Send", _m_Send);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SendRaw", _m_SendRaw);
            // Events go into the method table, so Lua calls them like methods, e.g.
            // session:Closed("+", fn); _e_Closed shows the argument check.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Closed", _e_Closed);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Connected", _e_Connected);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Error", _e_Error);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "NewPackageReceived", _e_NewPackageReceived);

            // Getters are read from Lua as plain fields, e.g. session.IsShort, and each resolves
            // to the callback named here.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsConnected", _g_get_IsConnected);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsDisposed", _g_get_IsDisposed);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsManualClosing", _g_get_IsManualClosing);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsShort", _g_get_IsShort);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LastError", _g_get_LastError);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "RemoteEndPoint", _g_get_RemoteEndPoint);

            // IsShort is the only property Lua can write; no setter is registered for the others.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsShort", _s_set_IsShort);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // No static members are registered. The class entry only supplies __CreateInstance, so
            // that Lua can call the type to build a session.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a stack of exactly one value, the parameterless call, builds a session; any
                // other count falls through to the argument error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    ClientSession session = new ClientSession();
                    // The new session is pushed as a C# object reference. Its constructor
                    // allocates the local and receive buffers at DEFAULT_MSG_MAX_SIZE, 256 * 1024
                    // = 262144 bytes each.
                    translator.Push(L, session);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // luaL_error raises a Lua error; its return value is handed back to satisfy the C#
                // signature.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Fenralia.Platform.Core.ClientSession constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Dispose(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // FastGetCSObj reads the object at slot 1. If that object is not a ClientSession,
                // the cast throws and the catch reports it as a Lua error.
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // This calls only Dispose. The queue, buffer, counter and endpoint reset that
                // Close performs after its own Dispose call does not run here.
                session.Dispose();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_BeginConnect(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // A nil address arrives as null. BeginConnect then gets false from
                // IPAddress.TryParse, and the Dns lookup throws; that exception is caught into
                // LastError.
                string addr = LuaAPI.lua_tostring(L, 2);
                int port = LuaAPI.xlua_tointeger(L, 3);
                // The bool result of BeginConnect is not pushed, so Lua sees failure only through
                // LastError, which BeginConnect sets on each false return.
                session.BeginConnect(addr, port);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_BeginConnectForIOS(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                string addr = LuaAPI.lua_tostring(L, 2);
                int port = LuaAPI.xlua_tointeger(L, 3);
                // Same argument layout as BeginConnect. For host names this variant tries an IPv6
                // connection and then filters the resolved addresses by family. It returns
                // nothing, so failures also show only via LastError.
                session.BeginConnectForIOS(addr, port);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Close(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // Close disposes the session and resets its queues, counters and endpoints;
                // afterwards RemoteEndPoint reads back as null and IsShort as false.
                session.Close();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_CollectDebugInfo(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // The multi-line report from CollectDebugInfo is pushed as one Lua string, the
                // single result.
                string report = session.CollectDebugInfo();
                LuaAPI.lua_pushstring(L, report);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Send(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // Slot 2 is fetched through the translator as a MemoryStream and passed to Send
                // unchanged; Send's bool becomes the single Lua result.
                System.IO.MemoryStream stream = (System.IO.MemoryStream)translator.GetObject(L, 2, typeof(System.IO.MemoryStream));
                bool result = session.Send(stream);
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_SendRaw(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // lua_tobytes reads slot 2 as raw bytes, so Lua passes the payload as a string
                // holding binary data.
                byte[] data = LuaAPI.lua_tobytes(L, 2);
                bool result = session.SendRaw(data);
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_IsConnected(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // The value is pushed inside the try, and the count 1 is returned after it, so the
                // exception path returns only through luaL_error.
                LuaAPI.lua_pushboolean(L, session.IsConnected);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_IsDisposed(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // BeginConnect and BeginConnectForIOS both check this flag first and refuse to
                // connect when it is set.
                LuaAPI.lua_pushboolean(L, session.IsDisposed);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_IsManualClosing(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // Close sets this to true before it closes the socket and disposes the session.
                LuaAPI.lua_pushboolean(L, session.IsManualClosing);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_IsShort(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, session.IsShort);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_LastError(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // Holds the most recent failure message from either connect method; neither method
                // clears it when a later attempt succeeds.
                LuaAPI.lua_pushstring(L, session.LastError);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_RemoteEndPoint(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // The constructor and Close both set RemoteEndPoint to null, so Lua can receive
                // nil here.
                translator.Push(L, session.RemoteEndPoint);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_IsShort(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // lua_toboolean follows Lua truthiness: only nil and false give false, so 0 or an
                // empty string set IsShort to true.
                session.IsShort = LuaAPI.lua_toboolean(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // A setter returns 0 because it leaves no value for Lua.
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _e_Closed(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The expected call has three values: the session, an operator string and a Lua
                // function, e.g. session:Closed("+", onClosed).
                int argCount = LuaAPI.lua_gettop(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // The handler is converted before the count is checked, so a missing or
                // non-function third argument gives this error even when the count is also wrong.
                EventHandler handler = translator.GetDelegate<EventHandler>(L, 3);
                if (handler == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler!");
                }

                if (argCount == 3)
                {
                    // xlua_is_eq_str compares slot 2 with "+" to add and "-" to remove; any other
                    // string falls out of the if to the argument error.
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        session.Closed += handler;
                        return 0;
                    }
                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        // Removal uses delegate equality, so it only detaches a delegate equal to
                        // one added earlier.
                        session.Closed -= handler;
                        return 0;
                    }
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached on a wrong argument count, or on an operator other than "+" or "-".
            LuaAPI.luaL_error(L, "invalid arguments to Fenralia.Platform.Core.ClientSession.Closed!");
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _e_Connected(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = LuaAPI.lua_gettop(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                EventHandler handler = translator.GetDelegate<EventHandler>(L, 3);
                if (handler == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler!");
                }

                // Same three-value protocol as Closed, adding or removing handlers on the
                // Connected event.
                if (argCount == 3)
                {
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        session.Connected += handler;
                        return 0;
                    }
                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        session.Connected -= handler;
                        return 0;
                    }
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            LuaAPI.luaL_error(L, "invalid arguments to Fenralia.Platform.Core.ClientSession.Connected!");
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _e_Error(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = LuaAPI.lua_gettop(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                EventHandler handler = translator.GetDelegate<EventHandler>(L, 3);
                if (handler == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.EventHandler!");
                }

                if (argCount == 3)
                {
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        // Same protocol again for the Error event; the Lua function is wrapped as
                        // a System.EventHandler.
                        session.Error += handler;
                        return 0;
                    }
                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        session.Error -= handler;
                        return 0;
                    }
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            LuaAPI.luaL_error(L, "invalid arguments to Fenralia.Platform.Core.ClientSession.Error!");
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _e_NewPackageReceived(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int argCount = LuaAPI.lua_gettop(L);
                ClientSession session = (ClientSession)translator.FastGetCSObj(L, 1);
                // Unlike the other events, the handler type is Action<PackageInfo>, so the Lua
                // function is called with the package as its only argument.
                Action<PackageInfo> handler = translator.GetDelegate<Action<PackageInfo>>(L, 3);
                if (handler == null)
                {
                    return LuaAPI.luaL_error(L, "#3 need System.Action<Fenralia.Platform.Core.Protocols.PackageInfo>!");
                }

                if (argCount == 3)
                {
                    if (LuaAPI.xlua_is_eq_str(L, 2, "+"))
                    {
                        session.NewPackageReceived += handler;
                        return 0;
                    }
                    if (LuaAPI.xlua_is_eq_str(L, 2, "-"))
                    {
                        session.NewPackageReceived -= handler;
                        return 0;
                    }
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when the count is not 3, or when slot 2 is neither "+" nor "-".
            LuaAPI.luaL_error(L, "invalid arguments to Fenralia.Platform.Core.ClientSession.NewPackageReceived!");
            return 0;
        }
    }
}
