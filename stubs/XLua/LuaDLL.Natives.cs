// Replacement for the natives of the project's Lua build: rapidjson as a real Lua module, the three board-game AI engines as plain stand-in modules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace XLua.LuaDLL
{
    /// <summary>
    /// The natives of the project's Lua build, each a module opener for LuaEnv.AddBuildin:
    /// rapidjson (encode/decode over System.Text.Json) and the board-game AIs, which are plain
    /// stand-in modules because their native engines are not part of this build.
    /// </summary>
    public static partial class Lua
    {
        private const int MaxJsonDepth = 128;

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        public static int LoadRapidJson(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Only encode, decode and null are set; lua-rapidjson also has load, dump, object and
            // array, so those are nil here.
            LuaNative.lua_createtable(L, 0, 3);
            setFunction(L, translator, "encode", jsonEncode);
            setFunction(L, translator, "decode", jsonDecode);
            LuaNative.PushString(L, "null");
            LuaNative.lua_pushlightuserdata(L, IntPtr.Zero);
            LuaNative.lua_rawset(L, -3);
            return 1;
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        public static int LoadAIXiangQi(IntPtr L)
        {
            return pushStandInModule(L, "ai_xiangqi");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        public static int LoadAIWeiQi(IntPtr L)
        {
            return pushStandInModule(L, "ai_weiqi");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        public static int LoadAIWuZiQi(IntPtr L)
        {
            return pushStandInModule(L, "ai_wuziqi");
        }

        /// <summary>
        /// A module that names itself and says no engine is there.
        /// </summary>
        private static int pushStandInModule(IntPtr L, string name)
        {
            LuaNative.lua_createtable(L, 0, 2);
            LuaNative.PushString(L, "name");
            LuaNative.PushString(L, name);
            LuaNative.lua_rawset(L, -3);
            LuaNative.PushString(L, "available");
            LuaNative.lua_pushboolean(L, 0);
            LuaNative.lua_rawset(L, -3);
            return 1;
        }

        private static void setFunction(IntPtr L, ObjectTranslator translator, string name, lua_CSFunction fn)
        {
            LuaNative.PushString(L, name);
            translator.PushCSFunction(L, fn);
            LuaNative.lua_rawset(L, -3);
        }

        /// <summary>
        /// encode(value[, {pretty = true}]): a table with keys 1..n is an array, any other table an object.
        /// </summary>
        private static int jsonEncode(IntPtr L)
        {
            // Only pretty is read; lua-rapidjson's sort_keys and empty_table_as_array options are
            // ignored, so an empty table always encodes as an object.
            bool pretty = false;
            if (LuaNative.lua_type(L, 2) == (int)LuaTypes.LUA_TTABLE)
            {
                LuaNative.PushString(L, "pretty");
                LuaNative.lua_rawget(L, 2);
                pretty = LuaNative.lua_toboolean(L, -1) != 0;
                LuaNative.Pop(L, 1);
            }
            LuaNative.lua_settop(L, 1);
            var stream = new MemoryStream();
            string error;
            // Indented output uses two spaces here, where lua-rapidjson's pretty writer uses four.
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = pretty, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                error = writeJson(L, 1, writer, 0);
            }
            if (error != null)
                return luaL_error(L, error);
            lua_pushstring(L, stream.ToArray());
            return 1;
        }

        private static string writeJson(IntPtr L, int index, Utf8JsonWriter writer, int depth)
        {
            if (depth > MaxJsonDepth)
                return "nesting too deep or a reference cycle";
            LuaNative.lua_checkstack(L, 8);
            switch ((LuaTypes)LuaNative.lua_type(L, index))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    writer.WriteNullValue();
                    return null;
                case LuaTypes.LUA_TBOOLEAN:
                    writer.WriteBooleanValue(LuaNative.lua_toboolean(L, index) != 0);
                    return null;
                case LuaTypes.LUA_TNUMBER:
                    if (LuaNative.lua_isinteger(L, index) != 0)
                    {
                        writer.WriteNumberValue(LuaNative.lua_tointegerx(L, index, IntPtr.Zero));
                        return null;
                    }
                    double d = LuaNative.lua_tonumberx(L, index, IntPtr.Zero);
                    if (double.IsNaN(d) || double.IsInfinity(d))
                        return "number " + d + " cannot be encoded";
                    writer.WriteNumberValue(d);
                    return null;
                case LuaTypes.LUA_TSTRING:
                    writer.WriteStringValue(LuaNative.ToBytes(L, index));
                    return null;
                case LuaTypes.LUA_TTABLE:
                    return writeTable(L, index, writer, depth);
            }
            return "value of type " + ((LuaTypes)LuaNative.lua_type(L, index)) + " cannot be encoded";
        }

        private static string writeTable(IntPtr L, int index, Utf8JsonWriter writer, int depth)
        {
            int length = (int)LuaNative.lua_rawlen(L, index);
            int count = 0;
            LuaNative.lua_pushnil(L);
            while (LuaNative.lua_next(L, index) != 0)
            {
                count++;
                LuaNative.Pop(L, 1);
            }
            // A metatable never decides array or object here, unlike lua-rapidjson, which honors a
            // __jsontype field.
            if (length > 0 && length == count)
            {
                writer.WriteStartArray();
                for (int i = 1; i <= length; i++)
                {
                    LuaNative.lua_rawgeti(L, index, i);
                    string error = writeJson(L, LuaNative.lua_gettop(L), writer, depth + 1);
                    LuaNative.Pop(L, 1);
                    if (error != null)
                        return error;
                }
                writer.WriteEndArray();
                return null;
            }
            writer.WriteStartObject();
            LuaNative.lua_pushnil(L);
            while (LuaNative.lua_next(L, index) != 0)
            {
                int top = LuaNative.lua_gettop(L);
                int keyType = LuaNative.lua_type(L, top - 1);
                if (keyType != (int)LuaTypes.LUA_TSTRING && keyType != (int)LuaTypes.LUA_TNUMBER)
                {
                    LuaNative.lua_settop(L, top - 2);
                    return "table keys must be strings or numbers";
                }
                // A copy, so converting a number key to text leaves lua_next's key alone.
                LuaNative.lua_pushvalue(L, top - 1);
                writer.WritePropertyName(LuaNative.ToBytes(L, -1));
                LuaNative.Pop(L, 1);
                string error = writeJson(L, top, writer, depth + 1);
                LuaNative.Pop(L, 1);
                if (error != null)
                {
                    LuaNative.Pop(L, 1);
                    return error;
                }
            }
            writer.WriteEndObject();
            return null;
        }

        /// <summary>
        /// decode(text): objects and arrays become tables, JSON null becomes rapidjson.null.
        /// On malformed text it returns nil and the message.
        /// </summary>
        private static int jsonDecode(IntPtr L)
        {
            byte[] text = lua_tobytes(L, 1);
            if (text == null)
                return luaL_error(L, "bad argument #1 to 'decode' (string expected)");
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(text, new JsonDocumentOptions { MaxDepth = MaxJsonDepth });
            }
            catch (JsonException e)
            {
                LuaNative.lua_pushnil(L);
                LuaNative.PushString(L, e.Message);
                return 2;
            }
            using (document)
            {
                pushJson(L, document.RootElement);
            }
            return 1;
        }

        private static void pushJson(IntPtr L, JsonElement element)
        {
            LuaNative.lua_checkstack(L, 8);
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    LuaNative.lua_createtable(L, 0, 0);
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        LuaNative.PushString(L, property.Name);
                        pushJson(L, property.Value);
                        LuaNative.lua_rawset(L, -3);
                    }
                    break;
                case JsonValueKind.Array:
                    LuaNative.lua_createtable(L, element.GetArrayLength(), 0);
                    int i = 1;
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        pushJson(L, item);
                        LuaNative.lua_rawseti(L, -2, i++);
                    }
                    break;
                case JsonValueKind.String:
                    LuaNative.PushString(L, element.GetString());
                    break;
                case JsonValueKind.Number:
                    long integer;
                    if (element.TryGetInt64(out integer))
                        LuaNative.lua_pushinteger(L, integer);
                    else
                        LuaNative.lua_pushnumber(L, element.GetDouble());
                    break;
                case JsonValueKind.True:
                    LuaNative.lua_pushboolean(L, 1);
                    break;
                case JsonValueKind.False:
                    LuaNative.lua_pushboolean(L, 0);
                    break;
                default:
                    LuaNative.lua_pushlightuserdata(L, IntPtr.Zero);
                    break;
            }
        }
    }
}
