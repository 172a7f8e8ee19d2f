/*
 * Exposes WebViewObject to Lua. __Register puts one static function per instance member, one
 * property getter and one static class function into the type's Lua tables. Each of those
 * functions reads its arguments off the Lua stack, calls the matching WebViewObject member and
 * pushes any result back. Every instance wrapper takes its target object from stack index 1, so
 * Lua calls them with method syntax, as in wv:LoadURL(url). Init, Setup and SetMargins pick an
 * argument shape by stack size and the Lua type at each position; the other wrappers read fixed
 * positions unchecked. A C# exception during conversion or the call is caught and raised again as
 * a Lua error.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using System;
using XLua;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Holds only static functions and no fields. Lua can reach none of the _m_ or _g_ functions
    /// until __Register has run for a given Lua state, because Lua finds them only through the
    /// tables that method fills.
    /// </summary>
    public class WebViewObjectWrap 
    {
        /// <summary>
        /// Fills the instance side first, between BeginObjectRegister and EndObjectRegister, then
        /// the class side, between BeginClassRegister and EndClassRegister. Each RegisterFunc call
        /// must sit inside its matching Begin/End pair and use the matching index. METHOD_IDX and
        /// GETTER_IDX are for members called on an object; CLS_IDX is for functions called on the
        /// class itself.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// The translator belongs to this Lua state and maps Lua userdata to C# objects. The
			// object-side Begin and End calls and the class-side End call take it as an argument.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// Both the object-side and the class-side registration are keyed by this one type, so
			// the instance and static entries below end up attached to WebViewObject.
			System.Type type = typeof(WebViewObject);
			// The 39 and the 1 agree with the 39 METHOD_IDX entries and the single GETTER_IDX
			// entry registered below. Keep them in step when an entry is added or removed.
			Utils.BeginObjectRegister(type, L, translator, 0, 39, 1, 0);
			
			
			// Each string is the key Lua code indexes on a WebViewObject instance. Renaming a
			// string here changes the name Lua must use, while the C# method keeps its own name.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", _m_Init);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetCenterPositionWithScale", _m_SetCenterPositionWithScale);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetMargins", _m_SetMargins);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVisibility", _m_SetVisibility);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetVisibility", _m_GetVisibility);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetScrollbarsVisibility", _m_SetScrollbarsVisibility);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetAlertDialogEnabled", _m_SetAlertDialogEnabled);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAlertDialogEnabled", _m_GetAlertDialogEnabled);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetScrollBounceEnabled", _m_SetScrollBounceEnabled);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetScrollBounceEnabled", _m_GetScrollBounceEnabled);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetCameraAccess", _m_SetCameraAccess);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetMicrophoneAccess", _m_SetMicrophoneAccess);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetURLPattern", _m_SetURLPattern);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadURL", _m_LoadURL);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadHTML", _m_LoadHTML);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "EvaluateJS", _m_EvaluateJS);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Progress", _m_Progress);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CanGoBack", _m_CanGoBack);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CanGoForward", _m_CanGoForward);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GoBack", _m_GoBack);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GoForward", _m_GoForward);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reload", _m_Reload);
			// The CallOn… and CallFromJS entries make those members callable from Lua as well. A
			// Lua call runs the same C# member with whatever string it passes at position 2.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CallOnError", _m_CallOnError);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CallOnHttpError", _m_CallOnHttpError);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CallOnStarted", _m_CallOnStarted);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CallOnLoaded", _m_CallOnLoaded);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CallFromJS", _m_CallFromJS);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CallOnHooked", _m_CallOnHooked);
			// Header members are registered by separate names for add, lookup, remove and clear.
			// Each wrapper passes its key, or its key and value, straight through as strings.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddCustomHeader", _m_AddCustomHeader);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetCustomHeaderValue", _m_GetCustomHeaderValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveCustomHeader", _m_RemoveCustomHeader);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ClearCustomHeader", _m_ClearCustomHeader);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ClearCookies", _m_ClearCookies);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveCookies", _m_SaveCookies);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetCookies", _m_GetCookies);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetBasicAuthInfo", _m_SetBasicAuthInfo);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ClearCache", _m_ClearCache);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetTextZoom", _m_SetTextZoom);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Setup", _m_Setup);
			
			
			// Only a getter is registered for IsKeyboardVisible and no setter. Lua can read the
			// property through this wrapper but gets no entry here for assigning it.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsKeyboardVisible", _g_get_IsKeyboardVisible);
            
			// No custom indexer or newindex functions are supplied. Member lookups on an instance
			// therefore rest on the entries registered above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

			// __CreateInstance becomes the function Lua reaches when it calls the class as a
			// constructor, for example CS.WebViewObject().
			Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			// Unlike the instance wrappers, this function reads nothing from index 1. Lua calls it
			// on the class with a dot: CS.WebViewObject.IsWebViewAvailable().
			Utils.RegisterFunc(L, Utils.CLS_IDX, "IsWebViewAvailable", _m_IsWebViewAvailable_xlua_st_);
			
            
			
			Utils.EndClassRegister(type, L, translator);
        }

        
        /// <summary>
        /// The attribute marks the static method as a native callback, which AOT builds such as
        /// IL2CPP need before a managed static method can be handed to native Lua as a function
        /// pointer. Every wrapper below carries it for that reason.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            // Any exception thrown by the translator lookup or the constructor is caught, so it
            // reaches Lua as a Lua error and not as an unhandled C# exception.
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // When Lua calls the class, the called value itself sits at index 1. A stack size
                // of 1 therefore means no arguments were passed. CS.WebViewObject(x) leaves 2
                // values on the stack and falls through to the error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    // Uses the parameterless constructor; this wrapper offers no other constructor
                    // shape.
                    WebViewObject gen_ret = new WebViewObject();
                    // Push wraps the new object for Lua, so the value Lua gets back can be used
                    // with method syntax, such as obj:Init(cb).
                    translator.Push(L, gen_ret);
                    
                    // Returning 1 tells Lua that one value, the pushed object, is the result of
                    // the constructor call.
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                // Turns the exception into a Lua error for the caller. The message is the "c#
                // exception:" prefix followed by the exception's ToString text, which carries its
                // type, message and stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the stack size is not 1. The Lua error names the constructor so
            // the caller can tell which call was rejected.
            return LuaAPI.luaL_error(L, "invalid arguments to WebViewObject constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsWebViewAvailable_xlua_st_(RealStatePtr L)
        {
            // Any exception from IsWebViewAvailable is caught and reported to Lua the same way as
            // in the instance wrappers.
            try {
            
                {
                    
                        // Takes no object and no arguments. Extra values the Lua caller passes are
                        // simply left unread on the stack.
                        bool gen_ret = WebViewObject.IsWebViewAvailable(  );
                        // The C# bool becomes a Lua boolean, so Lua code can test it directly in
                        // an if statement.
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    // One pushed value means one result for the Lua caller.
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        /// <summary>
        /// Dispatches Init by how many values are on the stack, checking the longest shape first.
        /// Stack index 1 holds the object and the arguments follow it, so wv:Init(cb, err) gives a
        /// count of 3 and reaches the two-delegate branch. Each count has exactly one branch. A
        /// value of the wrong Lua type therefore does not fall back to a shorter form: it makes the
        /// call end in the error at the bottom.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Init(RealStatePtr L)
        {
		    try {
            
            
            
			    // The translator is looked up again on each call instead of being cached. That
			    // keeps the wrapper tied to whichever Lua state is making the call.
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // Index 1 must hold the target object. If a caller uses a dot and leaves the
			    // object out, or passes something that is not a WebViewObject, either the cast or
			    // the later call throws. The catch then turns that into a Lua error.
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
            
            
        		
			    // Counts every value on the stack, the object included, so it is always one more
			    // than the number of Lua arguments.
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                // All 14 arguments present. Positions 2 to 7 must be convertible to
                // Action<string>; 8, 9, 12, 14 and 15 must be real booleans; 11 and 13 must be
                // numbers; 10 must be a string or nil. Passing nil where a boolean is expected
                // fails the match, even though lua_toboolean would read nil as false.
                if(gen_param_count == 15&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 9))&& (LuaAPI.lua_isnil(L, 10) || LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 11))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 13))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 14))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 15))) 
                {
                    // GetDelegate turns the values at positions 2 to 7 into Action<string>
                    // delegates. They are read in the order Init takes them: _cb, _err, _httpErr,
                    // _started, _hooked, _ld.
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    // The check above already required a true boolean here, so lua_toboolean only
                    // reads back the Lua value without coercing another type.
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    bool _zoom = LuaAPI.lua_toboolean(L, 9);
                    // A nil at position 10 passes the check and comes through lua_tostring as
                    // null. Init then receives null in the user-agent position rather than a
                    // string.
                    string _ua = LuaAPI.lua_tostring(L, 10);
                    // The check only demanded a Lua number, not a whole one. xlua_tointeger reads
                    // that number into an int for the radius position.
                    int _radius = LuaAPI.xlua_tointeger(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    int _sizePercent = LuaAPI.xlua_tointeger(L, 13);
                    bool _forcedlandscape = LuaAPI.lua_toboolean(L, 14);
                    bool _cacheMode = LuaAPI.lua_toboolean(L, 15);
                    
                    // Every argument comes from Lua in this branch. The C# call names all 14, so
                    // none of Init's own defaults apply.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent, _zoom, _ua, _radius, _separated, _sizePercent, _forcedlandscape, _cacheMode );
                    
                    
                    
                    // Returning 0 gives the Lua caller no results, since Init returns nothing.
                    return 0;
                }
                // Thirteen Lua arguments, with the same types as the longest form but without
                // _cacheMode. That last parameter is left to Init's own default.
                if(gen_param_count == 14&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 9))&& (LuaAPI.lua_isnil(L, 10) || LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 11))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 13))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 14))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    bool _zoom = LuaAPI.lua_toboolean(L, 9);
                    string _ua = LuaAPI.lua_tostring(L, 10);
                    int _radius = LuaAPI.xlua_tointeger(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    int _sizePercent = LuaAPI.xlua_tointeger(L, 13);
                    bool _forcedlandscape = LuaAPI.lua_toboolean(L, 14);
                    
                    // Thirteen arguments are passed through, so only the final Init parameter
                    // takes its declared default.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent, _zoom, _ua, _radius, _separated, _sizePercent, _forcedlandscape );
                    
                    
                    
                    return 0;
                }
                // Twelve Lua arguments, ending at _sizePercent. Position 13 must be a number, just
                // as in the longer shapes.
                if(gen_param_count == 13&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 9))&& (LuaAPI.lua_isnil(L, 10) || LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 11))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 13))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    bool _zoom = LuaAPI.lua_toboolean(L, 9);
                    string _ua = LuaAPI.lua_tostring(L, 10);
                    int _radius = LuaAPI.xlua_tointeger(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    int _sizePercent = LuaAPI.xlua_tointeger(L, 13);
                    
                    // The wrapper itself supplies a literal true in the _forcedlandscape position.
                    // It does not leave that parameter to Init's default, so changing Init's
                    // default does not affect this shape.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent, _zoom, _ua, _radius, _separated, _sizePercent, true );
                    
                    
                    
                    return 0;
                }
                // Eleven Lua arguments, ending at the _separated boolean at position 12.
                if(gen_param_count == 12&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 9))&& (LuaAPI.lua_isnil(L, 10) || LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 11))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    bool _zoom = LuaAPI.lua_toboolean(L, 9);
                    string _ua = LuaAPI.lua_tostring(L, 10);
                    int _radius = LuaAPI.xlua_tointeger(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    
                    // The wrapper fills _sizePercent with 0 and _forcedlandscape with true. For
                    // example, wv:Init(cb, err, httpErr, started, hooked, ld, false, true, nil, 0,
                    // true) has 12 stack values and lands here.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent, _zoom, _ua, _radius, _separated, 0, true );
                    
                    
                    
                    return 0;
                }
                // Ten Lua arguments, ending at the _radius number at position 11.
                if(gen_param_count == 11&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 9))&& (LuaAPI.lua_isnil(L, 10) || LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 11))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    bool _zoom = LuaAPI.lua_toboolean(L, 9);
                    string _ua = LuaAPI.lua_tostring(L, 10);
                    int _radius = LuaAPI.xlua_tointeger(L, 11);
                    
                    // Nothing is filled in by the wrapper. Every parameter after _radius takes
                    // Init's own default.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent, _zoom, _ua, _radius );
                    
                    
                    
                    return 0;
                }
                // Nine Lua arguments, ending at the user-agent, which may be a string or nil.
                if(gen_param_count == 10&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 9))&& (LuaAPI.lua_isnil(L, 10) || LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TSTRING)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    bool _zoom = LuaAPI.lua_toboolean(L, 9);
                    string _ua = LuaAPI.lua_tostring(L, 10);
                    
                    // The user-agent is passed exactly as read, so a nil from Lua arrives as null.
                    // Later parameters fall to Init's defaults.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent, _zoom, _ua );
                    
                    
                    
                    return 0;
                }
                // Eight Lua arguments, ending at the _zoom boolean at position 9.
                if(gen_param_count == 9&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 9))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    bool _zoom = LuaAPI.lua_toboolean(L, 9);
                    
                    // With no user-agent from Lua, this branch passes an empty string literal in
                    // that position. It does not leave the parameter to Init's default.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent, _zoom, "" );
                    
                    
                    
                    return 0;
                }
                // Seven Lua arguments: the six delegates and the _transparent boolean.
                if(gen_param_count == 8&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _transparent = LuaAPI.lua_toboolean(L, 8);
                    
                    // Later parameters, from _zoom on, take Init's own defaults.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld, _transparent );
                    
                    
                    
                    return 0;
                }
                // Six Lua arguments, all of which must be convertible to Action<string>.
                if(gen_param_count == 7&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 7);
                    
                    // Only the six delegates are passed, so every non-delegate parameter takes
                    // Init's defaults.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked, _ld );
                    
                    
                    
                    return 0;
                }
                // Five delegates; _ld at position 7 is absent, so it is left to Init's default.
                if(gen_param_count == 6&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 6);
                    
                    // Passes the first five delegates in their fixed order; the rest are left to
                    // Init.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started, _hooked );
                    
                    
                    
                    return 0;
                }
                // Four delegates, ending at _started at position 5.
                if(gen_param_count == 5&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Action<string>>(L, 5)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 5);
                    
                    // _hooked, _ld and every later parameter take Init's defaults.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr, _started );
                    
                    
                    
                    return 0;
                }
                // Three delegates: _cb, _err and _httpErr.
                if(gen_param_count == 4&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 4);
                    
                    // Only the first three callback positions are filled from Lua.
                    gen_to_be_invoked.Init( _cb, _err, _httpErr );
                    
                    
                    
                    return 0;
                }
                // Two delegates: wv:Init(cb, err) puts 3 values on the stack and lands here.
                if(gen_param_count == 3&& translator.Assignable<System.Action<string>>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 3);
                    
                    // Passes _cb and _err; all other parameters take Init's defaults.
                    gen_to_be_invoked.Init( _cb, _err );
                    
                    
                    
                    return 0;
                }
                // A single delegate, the _cb position.
                if(gen_param_count == 2&& translator.Assignable<System.Action<string>>(L, 2)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    
                    // Only _cb is supplied, so every other Init parameter keeps its declared
                    // default.
                    gen_to_be_invoked.Init( _cb );
                    
                    
                    
                    return 0;
                }
                // Only the object is on the stack, as in wv:Init(). The call relies entirely on
                // Init's own defaults.
                if(gen_param_count == 1) 
                {
                    
                    gen_to_be_invoked.Init(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                // Exceptions from delegate conversion or from Init itself end here and reach Lua
                // as a "c# exception:" error.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when the count is outside 1 to 15, or when the branch for that count rejects
            // a type. Examples are 16 stack values, or a number where a boolean position expects
            // true or false.
            return LuaAPI.luaL_error(L, "invalid arguments to WebViewObject.Init!");
            
        }
        
        /// <summary>
        /// Forwards two Vector2 values to SetCenterPositionWithScale. There is no count or type
        /// check, unlike the dispatching wrappers.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetCenterPositionWithScale(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // As elsewhere, index 1 supplies the object the call is made on.
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // translator.Get reads positions 2 and 3 into Vector2 structs through out
                    // parameters. Center and scale are taken strictly by position.
                    UnityEngine.Vector2 center; translator.Get(L, 2, out center);
                    UnityEngine.Vector2 scale; translator.Get(L, 3, out scale);
                    
                    // Both vectors are passed in the order center, then scale.
                    gen_to_be_invoked.SetCenterPositionWithScale( center, scale );
                    
                    
                    
                    // The method returns nothing, so nothing is pushed and 0 results are reported.
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Accepts two shapes. Four numbers plus a boolean gives a stack of 6; four numbers alone
        /// gives a stack of 5. wv:SetMargins(0, 100, 0, 0) has 5 stack values and takes the second
        /// branch.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetMargins(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
            
            
        		
			    // Counts the object too, so the two accepted sizes, 6 and 5, mean five or four Lua
			    // arguments.
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                // The fifth argument must be a real boolean. Passing nil there fails this branch,
                // and because 6 does not match the shorter branch either, the call ends in the
                // error below.
                if(gen_param_count == 6&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 3))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 6))) 
                {
                    // Each number is read into an int. On the stack the order is left, top, right,
                    // bottom.
                    int left = LuaAPI.xlua_tointeger(L, 2);
                    int top = LuaAPI.xlua_tointeger(L, 3);
                    int right = LuaAPI.xlua_tointeger(L, 4);
                    int bottom = LuaAPI.xlua_tointeger(L, 5);
                    bool relative = LuaAPI.lua_toboolean(L, 6);
                    
                    // The boolean is passed in the relative position of SetMargins.
                    gen_to_be_invoked.SetMargins( left, top, right, bottom, relative );
                    
                    
                    
                    return 0;
                }
                // Without the boolean, the call relies on SetMargins' own default for its fifth
                // parameter.
                if(gen_param_count == 5&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 3))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5))) 
                {
                    int left = LuaAPI.xlua_tointeger(L, 2);
                    int top = LuaAPI.xlua_tointeger(L, 3);
                    int right = LuaAPI.xlua_tointeger(L, 4);
                    int bottom = LuaAPI.xlua_tointeger(L, 5);
                    
                    gen_to_be_invoked.SetMargins( left, top, right, bottom );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Any other count, such as three margins, or a non-number in the first four positions,
            // produces this Lua error.
            return LuaAPI.luaL_error(L, "invalid arguments to WebViewObject.SetMargins!");
            
        }
        
        /// <summary>
        /// Reads one value with no count or type check. The value is taken with Lua truthiness:
        /// nil, false or a missing argument give false, while any other value, 0 included, gives
        /// true.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetVisibility(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // The object at index 1 is the only thing the wrapper checks, and only through the
			    // cast.
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // wv:SetVisibility() with no argument reads position 2 as absent and passes
                    // false.
                    bool v = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetVisibility( v );
                    
                    
                    
                    // No result is pushed, so the Lua call returns nothing.
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls GetVisibility on the object at index 1. Any arguments after the object are
        /// ignored.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetVisibility(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                        // The C# bool result is captured before anything is pushed, so an
                        // exception here leaves the stack unchanged before the catch runs.
                        bool gen_ret = gen_to_be_invoked.GetVisibility(  );
                        // Pushed as a Lua boolean; returning 1 makes it the call's single result.
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Same truthiness rule as SetVisibility: a missing argument hides the scrollbars, since it
        /// is read as false.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetScrollbarsVisibility(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Whatever sits at position 2 is read as a boolean, so a string argument would
                    // count as true.
                    bool visibility = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetScrollbarsVisibility( visibility );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// A bool setter with no type check. For example, wv:SetAlertDialogEnabled(nil) passes
        /// false.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetAlertDialogEnabled(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Lua truthiness applies: only nil, false or an absent value become false.
                    bool e = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetAlertDialogEnabled( e );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Returns the current setting to Lua as one boolean result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAlertDialogEnabled(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                        // The object's method is called with no arguments; any Lua arguments after
                        // the object are not read.
                        bool gen_ret = gen_to_be_invoked.GetAlertDialogEnabled(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// A bool setter read by Lua truthiness. A missing second argument disables, because it
        /// becomes false.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetScrollBounceEnabled(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Position 2 only; any further arguments are left unread.
                    bool e = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetScrollBounceEnabled( e );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Reads the setting back as a single Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetScrollBounceEnabled(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                        // Like the other getters, the value is pushed only after the call returns
                        // successfully.
                        bool gen_ret = gen_to_be_invoked.GetScrollBounceEnabled(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Passes the truthiness of position 2 as the allow flag. Calling with no argument passes
        /// false.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetCameraAccess(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // 0 and "0" are truthy in Lua, so both pass true here.
                    bool allow = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetCameraAccess( allow );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Same rules as SetCameraAccess: an absent argument, nil or false pass false, and anything
        /// else passes true.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetMicrophoneAccess(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // The flag is read from position 2 only.
                    bool allow = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetMicrophoneAccess( allow );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Reads three strings at positions 2 to 4 with no checks, then returns the bool result to
        /// Lua. A missing argument comes through as null, and a number is turned into its text by
        /// lua_tostring.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetURLPattern(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // The order on the stack is allow, deny, then hook, matching the order
                    // SetURLPattern takes them.
                    string allowPattern = LuaAPI.lua_tostring(L, 2);
                    string denyPattern = LuaAPI.lua_tostring(L, 3);
                    string hookPattern = LuaAPI.lua_tostring(L, 4);
                    
                        // The result is kept so it can be handed back to Lua.
                        bool gen_ret = gen_to_be_invoked.SetURLPattern( allowPattern, denyPattern, hookPattern );
                        // Pushed as a Lua boolean, so Lua code can write if wv:SetURLPattern(a, d,
                        // h) then … end.
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards one string from position 2. A number there is converted to text, and an absent
        /// value arrives as null.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadURL(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    
                    // The string is passed through unchanged; the wrapper adds no checks.
                    gen_to_be_invoked.LoadURL( url );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Both strings are taken by position. wv:LoadHTML(html) leaves baseUrl null, because
        /// position 3 is empty.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadHTML(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // The HTML text is read from position 2.
                    string html = LuaAPI.lua_tostring(L, 2);
                    // baseUrl is read from position 3.
                    string baseUrl = LuaAPI.lua_tostring(L, 3);
                    
                    gen_to_be_invoked.LoadHTML( html, baseUrl );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Passes the string at position 2 straight to EvaluateJS. The wrapper returns no value to
        /// Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_EvaluateJS(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // The script text is read as a string; numbers are converted, and absent
                    // values become null.
                    string js = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.EvaluateJS( js );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Returns the int result of Progress to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Progress(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                        // The int is captured first, then pushed.
                        int gen_ret = gen_to_be_invoked.Progress(  );
                        // xlua_pushinteger pushes the int, so Lua receives an integer rather than
                        // a float.
                        LuaAPI.xlua_pushinteger(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// One boolean result; arguments after the object are not read.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CanGoBack(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                        // Called on the object at index 1 with no arguments.
                        bool gen_ret = gen_to_be_invoked.CanGoBack(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Mirrors CanGoBack: one boolean result, with no arguments read.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CanGoForward(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                        // The value is pushed as a Lua boolean for direct use in Lua conditions.
                        bool gen_ret = gen_to_be_invoked.CanGoForward(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Takes no arguments beyond the object and returns nothing to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GoBack(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                    // The call goes straight to the object; there is no precondition check here.
                    gen_to_be_invoked.GoBack(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Like GoBack: a call with no arguments and no results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GoForward(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                    // Any exception from the call reaches Lua as a "c# exception:" error.
                    gen_to_be_invoked.GoForward(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// No arguments and no results; only the object at index 1 is used.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Reload(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                    // Reload is called directly on the object at index 1.
                    gen_to_be_invoked.Reload(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Passes the string at position 2 to CallOnError, so Lua can invoke the same member with
        /// its own text.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CallOnError(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Absent or nil becomes null, and a number becomes its text.
                    string msg = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.CallOnError( msg );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Passes position 2 as a string, even though the parameter name suggests a status code. A
        /// Lua number such as 404 is turned into its text.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CallOnHttpError(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Read with lua_tostring, so Lua may pass either a string or a number here.
                    string statusCode = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.CallOnHttpError( statusCode );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards a URL string from position 2; nothing is returned to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CallOnStarted(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // An absent URL arrives as null.
                    string url = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.CallOnStarted( url );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Same shape as CallOnStarted: one string in, no result out.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CallOnLoaded(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Read by position 2 only.
                    string url = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.CallOnLoaded( url );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards one message string from position 2 to CallFromJS.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CallFromJS(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // A Lua number passed here arrives as its text form.
                    string message = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.CallFromJS( message );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards one message string from position 2 to CallOnHooked.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CallOnHooked(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Absent or nil gives null.
                    string message = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.CallOnHooked( message );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Passes the key from position 2 and the value from position 3. Calling with only a key
        /// leaves the value null.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddCustomHeader(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // The header key is read first, then the value; the order on the stack must
                    // follow that.
                    string headerKey = LuaAPI.lua_tostring(L, 2);
                    string headerValue = LuaAPI.lua_tostring(L, 3);
                    
                    gen_to_be_invoked.AddCustomHeader( headerKey, headerValue );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Looks up one header by the key at position 2 and returns the string to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetCustomHeaderValue(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    string headerKey = LuaAPI.lua_tostring(L, 2);
                    
                        // The string result is captured before pushing.
                        string gen_ret = gen_to_be_invoked.GetCustomHeaderValue( headerKey );
                        // Pushed as a Lua string; returning 1 makes it the single result of the
                        // call.
                        LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Removes by the key at position 2; the wrapper returns nothing to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_RemoveCustomHeader(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Key read as a string; numbers are converted to text.
                    string headerKey = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.RemoveCustomHeader( headerKey );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Takes no arguments and returns nothing to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ClearCustomHeader(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                    // Called directly on the object with no arguments.
                    gen_to_be_invoked.ClearCustomHeader(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// No arguments and no results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ClearCookies(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                    // Forwarded to the object with no arguments.
                    gen_to_be_invoked.ClearCookies(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// No arguments and no results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SaveCookies(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    
                    // Forwarded to the object with no arguments.
                    gen_to_be_invoked.SaveCookies(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Reads the URL at position 2 and returns GetCookies' string result to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetCookies(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    
                        // The URL is passed exactly as read, null included.
                        string gen_ret = gen_to_be_invoked.GetCookies( url );
                        // Pushed as a Lua string, giving the caller one result.
                        LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Passes two strings by position: userName at 2 and password at 3.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetBasicAuthInfo(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // Neither value is checked. Either position may arrive as null if left out.
                    string userName = LuaAPI.lua_tostring(L, 2);
                    string password = LuaAPI.lua_tostring(L, 3);
                    
                    gen_to_be_invoked.SetBasicAuthInfo( userName, password );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// A bool read by Lua truthiness. wv:ClearCache() passes false, and wv:ClearCache(true)
        /// passes true.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ClearCache(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // No type check is made, so any non-nil, non-false value counts as true.
                    bool includeDiskFiles = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.ClearCache( includeDiskFiles );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Reads position 2 as an int with no type check, then forwards it to SetTextZoom.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetTextZoom(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // xlua_tointeger converts the Lua value into an int for the call.
                    int textZoom = LuaAPI.xlua_tointeger(L, 2);
                    
                    gen_to_be_invoked.SetTextZoom( textZoom );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Dispatches Setup by count, like Init, but in a different argument order. Position 2 is
        /// _cb, 3 _transparent, 4 the user-agent, 5 _ld, 6 _started, 7 _err, 8 _zoom, 9 _radius, 10
        /// _httpErr, 11 _hooked, 12 _separated, 13 _sizePercent, 14 _forcedlandscape and 15
        /// _cacheMode.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Setup(RealStatePtr L)
        {
		    try {
            
            
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
            
            
        		
			    // As in Init, the count includes the object at index 1.
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                // All 14 arguments present. Booleans are at 3, 8, 12, 14 and 15; numbers at 9 and
                // 13; a string or nil at 4; delegates at 2, 5, 6, 7, 10 and 11.
                if(gen_param_count == 15&& translator.Assignable<System.Action<string>>(L, 2)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3))&& (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 9))&& translator.Assignable<System.Action<string>>(L, 10)&& translator.Assignable<System.Action<string>>(L, 11)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 13))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 14))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 15))) 
                {
                    // Delegates are read from their scattered positions. They are then passed in
                    // the order Setup declares, not in the order Init uses.
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    bool _transparent = LuaAPI.lua_toboolean(L, 3);
                    // A nil user-agent passes the check and arrives as null.
                    string _ua = LuaAPI.lua_tostring(L, 4);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _zoom = LuaAPI.lua_toboolean(L, 8);
                    int _radius = LuaAPI.xlua_tointeger(L, 9);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 10);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    int _sizePercent = LuaAPI.xlua_tointeger(L, 13);
                    bool _forcedlandscape = LuaAPI.lua_toboolean(L, 14);
                    bool _cacheMode = LuaAPI.lua_toboolean(L, 15);
                    
                    // Every argument comes from Lua, so none of Setup's own defaults apply.
                    gen_to_be_invoked.Setup( _cb, _transparent, _ua, _ld, _started, _err, _zoom, _radius, _httpErr, _hooked, _separated, _sizePercent, _forcedlandscape, _cacheMode );
                    
                    
                    
                    return 0;
                }
                // Thirteen Lua arguments: same as above without _cacheMode, which is left to
                // Setup's default.
                if(gen_param_count == 14&& translator.Assignable<System.Action<string>>(L, 2)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3))&& (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 9))&& translator.Assignable<System.Action<string>>(L, 10)&& translator.Assignable<System.Action<string>>(L, 11)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 13))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 14))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    bool _transparent = LuaAPI.lua_toboolean(L, 3);
                    string _ua = LuaAPI.lua_tostring(L, 4);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _zoom = LuaAPI.lua_toboolean(L, 8);
                    int _radius = LuaAPI.xlua_tointeger(L, 9);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 10);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    int _sizePercent = LuaAPI.xlua_tointeger(L, 13);
                    bool _forcedlandscape = LuaAPI.lua_toboolean(L, 14);
                    
                    // Thirteen values are passed; only the final Setup parameter takes its
                    // declared default.
                    gen_to_be_invoked.Setup( _cb, _transparent, _ua, _ld, _started, _err, _zoom, _radius, _httpErr, _hooked, _separated, _sizePercent, _forcedlandscape );
                    
                    
                    
                    return 0;
                }
                // Twelve Lua arguments, ending at _sizePercent at position 13.
                if(gen_param_count == 13&& translator.Assignable<System.Action<string>>(L, 2)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3))&& (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 9))&& translator.Assignable<System.Action<string>>(L, 10)&& translator.Assignable<System.Action<string>>(L, 11)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 13))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    bool _transparent = LuaAPI.lua_toboolean(L, 3);
                    string _ua = LuaAPI.lua_tostring(L, 4);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _zoom = LuaAPI.lua_toboolean(L, 8);
                    int _radius = LuaAPI.xlua_tointeger(L, 9);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 10);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    int _sizePercent = LuaAPI.xlua_tointeger(L, 13);
                    
                    // The wrapper supplies a literal true for _forcedlandscape instead of leaving
                    // it to Setup's default.
                    gen_to_be_invoked.Setup( _cb, _transparent, _ua, _ld, _started, _err, _zoom, _radius, _httpErr, _hooked, _separated, _sizePercent, true );
                    
                    
                    
                    return 0;
                }
                // Eleven Lua arguments, ending at _separated at position 12.
                if(gen_param_count == 12&& translator.Assignable<System.Action<string>>(L, 2)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3))&& (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 9))&& translator.Assignable<System.Action<string>>(L, 10)&& translator.Assignable<System.Action<string>>(L, 11)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 12))) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    bool _transparent = LuaAPI.lua_toboolean(L, 3);
                    string _ua = LuaAPI.lua_tostring(L, 4);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _zoom = LuaAPI.lua_toboolean(L, 8);
                    int _radius = LuaAPI.xlua_tointeger(L, 9);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 10);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 11);
                    bool _separated = LuaAPI.lua_toboolean(L, 12);
                    
                    // The wrapper fills _sizePercent with 0 and _forcedlandscape with true.
                    gen_to_be_invoked.Setup( _cb, _transparent, _ua, _ld, _started, _err, _zoom, _radius, _httpErr, _hooked, _separated, 0, true );
                    
                    
                    
                    return 0;
                }
                // Ten Lua arguments, ending at _hooked at position 11. This is the shortest shape
                // Setup accepts.
                if(gen_param_count == 11&& translator.Assignable<System.Action<string>>(L, 2)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 3))&& (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& translator.Assignable<System.Action<string>>(L, 5)&& translator.Assignable<System.Action<string>>(L, 6)&& translator.Assignable<System.Action<string>>(L, 7)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 9))&& translator.Assignable<System.Action<string>>(L, 10)&& translator.Assignable<System.Action<string>>(L, 11)) 
                {
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 2);
                    bool _transparent = LuaAPI.lua_toboolean(L, 3);
                    string _ua = LuaAPI.lua_tostring(L, 4);
                    System.Action<string> _ld = translator.GetDelegate<System.Action<string>>(L, 5);
                    System.Action<string> _started = translator.GetDelegate<System.Action<string>>(L, 6);
                    System.Action<string> _err = translator.GetDelegate<System.Action<string>>(L, 7);
                    bool _zoom = LuaAPI.lua_toboolean(L, 8);
                    int _radius = LuaAPI.xlua_tointeger(L, 9);
                    System.Action<string> _httpErr = translator.GetDelegate<System.Action<string>>(L, 10);
                    System.Action<string> _hooked = translator.GetDelegate<System.Action<string>>(L, 11);
                    
                    // The wrapper supplies true for _separated, 0 for _sizePercent and true for
                    // _forcedlandscape. The ten-argument Init form, by contrast, passes nothing
                    // after _radius.
                    gen_to_be_invoked.Setup( _cb, _transparent, _ua, _ld, _started, _err, _zoom, _radius, _httpErr, _hooked, true, 0, true );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                // Exceptions from delegate conversion or from Setup end here as a Lua error.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setup has no form with fewer than 10 Lua arguments. wv:Setup(cb) therefore gets this
            // error, as does a wrong type at any position checked in the matching branch.
            return LuaAPI.luaL_error(L, "invalid arguments to WebViewObject.Setup!");
            
        }
        
        
        
        /// <summary>
        /// Property getter for IsKeyboardVisible. It reads the property on the object at index 1
        /// and pushes it as one Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsKeyboardVisible(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // A missing or wrong object makes the cast or the property read throw, and the
			    // catch reports it to Lua.
			    WebViewObject gen_to_be_invoked = (WebViewObject)translator.FastGetCSObj(L, 1);
			
                    // The push is the only work done after the object lookup, so if it succeeds
                    // exactly one value is on top for Lua.
                    LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsKeyboardVisible);
            } catch(System.Exception gen_e) {
                // On failure the catch returns its own value, so the return 1 below is only
                // reached after a successful push.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reports the single pushed boolean as the getter's result.
            return 1;
        }
        
        
        
		
    }
}
