// Stands in for XLua's Utils: the registration calls the generated wraps make.
using System;
using XLua.LuaDLL;

namespace XLua
{
    public static partial class Utils
    {
        public const int CLS_IDX = -4;
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;

        /// <summary>
        /// Pushes the type's metatable and its method, getter and setter tables (METHOD_IDX, GETTER_IDX, SETTER_IDX).
        /// </summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1)
        {
            // This stub ignores type and type_id and always pushes a fresh metatable. XLua instead
            // reads the metatable registered under the type's full name, creating it only if
            // absent, or reads the one stored at type_id in the registry.
            LuaNative.lua_checkstack(L, 32);
            LuaNative.lua_createtable(L, 0, meta_count + 6);
            LuaNative.lua_createtable(L, 0, method_count);
            LuaNative.lua_createtable(L, 0, getter_count);
            LuaNative.lua_createtable(L, 0, setter_count);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer, lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            int meta = LuaNative.lua_absindex(L, -4);
            // __index: methods, then getters, then reflection (which caches the methods it finds).
            translator.pushHelper(L, "make_index");
            LuaNative.lua_pushvalue(L, meta + 1);
            LuaNative.lua_pushvalue(L, meta + 2);
            translator.PushCSFunction(L, translator.IndexFallback);
            LuaNative.PCall(L, 3, 1, 0);
            setField(L, meta, "__index");
            translator.pushHelper(L, "make_newindex");
            LuaNative.lua_pushvalue(L, meta + 3);
            translator.PushCSFunction(L, translator.NewIndexFallback);
            LuaNative.PCall(L, 2, 1, 0);
            setField(L, meta, "__newindex");
            ObjectTranslator.PushCollector(L);
            setField(L, meta, "__gc");
            translator.PushCSFunction(L, translator.ToStringFunction);
            setField(L, meta, "__tostring");
            translator.PushCSFunction(L, translator.EqualsFunction);
            setField(L, meta, "__eq");
            if (typeof(System.Collections.ICollection).IsAssignableFrom(type))
            {
                translator.PushCSFunction(L, translator.LengthFunction);
                setField(L, meta, "__len");
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                translator.PushCSFunction(L, translator.InvokeDelegateFunction);
                setField(L, meta, "__call");
            }
            LuaNative.PushString(L, type.FullName);
            setField(L, meta, "__name");
            LuaNative.lua_pushvalue(L, meta);
            // The registry reference is handed to the translator rather than registering the
            // metatable under type.FullName as luaL_newmetatable would, so lookups by name find
            // nothing in this stub.
            translator.SetTypeMeta(type, LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX));
            LuaNative.lua_settop(L, meta - 1);
        }

        /// <summary>
        /// Pushes the class table (CLS_IDX), its metatable, and its static getter and setter tables.
        /// </summary>
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaNative.lua_checkstack(L, 32);
            LuaNative.lua_createtable(L, 0, class_field_count);
            LuaNative.lua_createtable(L, 0, 4);
            if (creator != null)
            {
                translator.PushCSFunction(L, creator);
                setField(L, -2, "__call");
            }
            LuaNative.lua_createtable(L, 0, static_getter_count);
            LuaNative.lua_createtable(L, 0, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            int cls = LuaNative.lua_absindex(L, -4);
            translator.pushHelper(L, "make_index");
            LuaNative.lua_createtable(L, 0, 0);
            LuaNative.lua_pushvalue(L, cls + 2);
            translator.PushCSFunction(L, translator.StaticIndex(type));
            LuaNative.PCall(L, 3, 1, 0);
            setField(L, cls + 1, "__index");
            translator.pushHelper(L, "make_newindex");
            LuaNative.lua_pushvalue(L, cls + 3);
            translator.PushCSFunction(L, translator.StaticNewIndex(type));
            LuaNative.PCall(L, 2, 1, 0);
            setField(L, cls + 1, "__newindex");
            translator.Push(L, type);
            setField(L, cls, "UnderlyingSystemType");
            LuaNative.lua_pushvalue(L, cls + 1);
            LuaNative.lua_setmetatable(L, cls);
            LuaNative.lua_pushvalue(L, cls);
            translator.SetClassTable(type, LuaNative.luaL_ref(L, LuaNative.LUA_REGISTRYINDEX));
            LuaNative.lua_settop(L, cls - 1);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            idx = LuaNative.lua_absindex(L, idx);
            ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, func);
            setField(L, idx, name);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            idx = LuaNative.lua_absindex(L, idx);
            translator.Push(L, obj);
            setField(L, idx, name);
        }

        /// <summary>
        /// t[name] = top of stack, raw, popping the value.
        /// </summary>
        private static void setField(IntPtr L, int idx, string name)
        {
            idx = LuaNative.lua_absindex(L, idx);
            LuaNative.PushString(L, name);
            LuaNative.lua_rotate(L, -2, 1);
            LuaNative.lua_rawset(L, idx);
        }
    }
}
