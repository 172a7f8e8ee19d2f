// Stands in for XLua's ObjectTranslator and ObjectTranslatorPool: C# objects as Lua userdata, values both ways.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XLua.LuaDLL;

namespace XLua
{
    public partial class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        private readonly Dictionary<IntPtr, ObjectTranslator> mTranslators = new Dictionary<IntPtr, ObjectTranslator>();
        private ObjectTranslator mOnly;

        public ObjectTranslator Find(IntPtr L)
        {
            lock (mTranslators)
            {
                // With exactly one translator registered, this stub returns it for any state, even
                // one it was never given. XLua instead looks the state up.
                if (mOnly != null)
                    return mOnly;
                ObjectTranslator translator;
                if (mTranslators.TryGetValue(L, out translator))
                    return translator;
                // A coroutine's state: find the main thread it belongs to.
                LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, LuaNative.LUA_RIDX_MAINTHREAD);
                IntPtr main = LuaNative.lua_tothread(L, -1);
                LuaNative.Pop(L, 1);
                mTranslators.TryGetValue(main, out translator);
                return translator;
            }
        }

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (mTranslators)
            {
                mTranslators[L] = translator;
                mOnly = mTranslators.Count == 1 ? translator : null;
            }
        }

        internal void Remove(IntPtr L)
        {
            lock (mTranslators)
            {
                mTranslators.Remove(L);
                mOnly = null;
                if (mTranslators.Count == 1)
                {
                    foreach (var t in mTranslators.Values)
                        mOnly = t;
                }
            }
        }
    }

    public partial class ObjectTranslator
    {
        private const int Magic = 0x58434f42;

        // Native entry points: static, so they stay referenced for the whole process.
        private static readonly KeraLua.LuaFunction sTrampoline = trampoline;
        private static readonly KeraLua.LuaFunction sCollect = collect;
        private static readonly IntPtr sTrampolinePtr = Marshal.GetFunctionPointerForDelegate(sTrampoline);
        private static readonly IntPtr sCollectPtr = Marshal.GetFunctionPointerForDelegate(sCollect);

        internal readonly LuaEnv Env;
        internal readonly IntPtr L;

        private readonly List<object> mObjects = new List<object>();
        private readonly Stack<int> mFreeIds = new Stack<int>();
        private readonly Dictionary<object, int> mObjectIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

        // Every C# function handed to Lua lives here; Lua holds only its index.
        private readonly List<lua_CSFunction> mFunctions = new List<lua_CSFunction>();
        private readonly Dictionary<lua_CSFunction, int> mFunctionIds = new Dictionary<lua_CSFunction, int>();

        private readonly Dictionary<Type, int> mTypeMetas = new Dictionary<Type, int>();
        private readonly Dictionary<Type, int> mClassTables = new Dictionary<Type, int>();
        private readonly Dictionary<Type, Action<IntPtr>> mWraps = new Dictionary<Type, Action<IntPtr>>();
        private readonly HashSet<Type> mWrapsDone = new HashSet<Type>();
        private readonly Dictionary<(IntPtr, Type), Delegate> mDelegates = new Dictionary<(IntPtr, Type), Delegate>();

        private string mPendingError;

        // Registry references of the runtime's Lua-side helpers.
        internal int ErrorRef;
        internal int CacheRef;
        internal int WrappedRef;
        internal int HelpersRef;
        internal int TracebackRef;

        internal ObjectTranslator(LuaEnv env, IntPtr L)
        {
            Env = env;
            this.L = L;
            mObjects.Add(null);
        }

        internal void SetPendingError(string message)
        {
            mPendingError = message;
        }

        /// <summary>
        /// Makes Lua build the generated wrap's metatable and class table the first time it meets the type.
        /// </summary>
        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            mWraps[type] = loader;
        }

        private static int trampoline(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            int id = (int)LuaNative.lua_tointegerx(L, LuaNative.UpValueIndex(1), IntPtr.Zero);
            string saved = translator.mPendingError;
            translator.mPendingError = null;
            int n;
            try
            {
                LuaNative.lua_checkstack(L, 64);
                n = translator.mFunctions[id](L);
            }
            catch (Exception e)
            {
                translator.mPendingError = translator.mPendingError ?? "c# exception:" + (e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                n = 0;
            }
            string error = translator.mPendingError;
            translator.mPendingError = saved;
            if (error == null)
                return n;
            // The Lua-side wrapper sees the marker and raises the message after this returns.
            LuaNative.lua_settop(L, 0);
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, translator.ErrorRef);
            LuaNative.PushString(L, error);
            return 2;
        }

        private static int collect(IntPtr L)
        {
            // This stub swallows any exception silently, while XLua's collector raises it as a Lua
            // error.
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int id = udId(L, 1);
                if (translator != null && id > 0)
                    translator.release(id);
            }
            catch (Exception)
            {
            }
            return 0;
        }

        private static int udId(IntPtr L, int index)
        {
            if (LuaNative.lua_type(L, index) != (int)LuaTypes.LUA_TUSERDATA)
                return -1;
            IntPtr p = LuaNative.lua_touserdata(L, index);
            if (p == IntPtr.Zero || Marshal.ReadInt32(p) != Magic)
                return -1;
            return Marshal.ReadInt32(p, 4);
        }

        private void release(int id)
        {
            if (id >= mObjects.Count)
                return;
            object o = mObjects[id];
            int current;
            if (o != null && mObjectIds.TryGetValue(o, out current) && current == id)
                mObjectIds.Remove(o);
            mObjects[id] = null;
            mFreeIds.Push(id);
        }

        internal int FunctionId(lua_CSFunction fn)
        {
            int id;
            if (!mFunctionIds.TryGetValue(fn, out id))
            {
                id = mFunctions.Count;
                mFunctions.Add(fn);
                mFunctionIds[fn] = id;
            }
            return id;
        }

        /// <summary>
        /// Pushes a C# function as a Lua function that raises the function's luaL_error after it returns.
        /// </summary>
        internal void PushCSFunction(IntPtr L, lua_CSFunction fn)
        {
            int id = FunctionId(fn);
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, WrappedRef);
            if (LuaNative.lua_rawgeti(L, -1, id) != (int)LuaTypes.LUA_TNIL)
            {
                LuaNative.lua_rotate(L, -2, 1);
                LuaNative.Pop(L, 1);
                return;
            }
            LuaNative.Pop(L, 1);
            pushHelper(L, "wrap");
            LuaNative.lua_pushinteger(L, id);
            LuaNative.lua_pushcclosure(L, sTrampolinePtr, 1);
            LuaNative.PCall(L, 1, 1, 0);
            LuaNative.lua_pushvalue(L, -1);
            LuaNative.lua_rawseti(L, -3, id);
            LuaNative.lua_rotate(L, -2, 1);
            LuaNative.Pop(L, 1);
        }

        internal void pushHelper(IntPtr L, string name)
        {
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, HelpersRef);
            LuaNative.PushString(L, name);
            LuaNative.lua_rawget(L, -2);
            LuaNative.lua_rotate(L, -2, 1);
            LuaNative.Pop(L, 1);
        }

        internal static void PushCollector(IntPtr L)
        {
            LuaNative.lua_pushcclosure(L, sCollectPtr, 0);
        }

        public void Push(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaNative.lua_pushnil(L);
                return;
            }
            switch (o)
            {
                case string s:
                    LuaNative.PushString(L, s);
                    return;
                case bool b:
                    LuaNative.lua_pushboolean(L, b ? 1 : 0);
                    return;
                case int i:
                    LuaNative.lua_pushinteger(L, i);
                    return;
                case double d:
                    LuaNative.lua_pushnumber(L, d);
                    return;
                case float f:
                    LuaNative.lua_pushnumber(L, f);
                    return;
                case long l:
                    LuaNative.lua_pushinteger(L, l);
                    return;
                case uint u:
                    LuaNative.lua_pushinteger(L, u);
                    return;
                case ulong ul:
                    LuaNative.lua_pushinteger(L, (long)ul);
                    return;
                case short sh:
                    LuaNative.lua_pushinteger(L, sh);
                    return;
                case ushort us:
                    LuaNative.lua_pushinteger(L, us);
                    return;
                case byte by:
                    LuaNative.lua_pushinteger(L, by);
                    return;
                case sbyte sb:
                    LuaNative.lua_pushinteger(L, sb);
                    return;
                case char c:
                    LuaNative.lua_pushinteger(L, c);
                    return;
                // This stub turns a decimal into a Lua float, so digits beyond a double's
                // precision are lost. XLua keeps decimals in userdata.
                case decimal m:
                    LuaNative.lua_pushnumber(L, (double)m);
                    return;
                case IntPtr p:
                    LuaNative.lua_pushlightuserdata(L, p);
                    return;
                case LuaBase lb:
                    lb.push(L);
                    return;
                case lua_CSFunction fn:
                    PushCSFunction(L, fn);
                    return;
            }
            pushObject(L, o);
        }

        private void pushObject(IntPtr L, object o)
        {
            LuaNative.lua_checkstack(L, 32);
            Type type = o.GetType();
            bool byReference = !type.IsValueType;
            int id;
            if (byReference && mObjectIds.TryGetValue(o, out id))
            {
                LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, CacheRef);
                if (LuaNative.lua_rawgeti(L, -1, id) == (int)LuaTypes.LUA_TUSERDATA)
                {
                    LuaNative.lua_rotate(L, -2, 1);
                    LuaNative.Pop(L, 1);
                    return;
                }
                // Collected but not yet finalized: the old id goes with its userdata.
                LuaNative.Pop(L, 2);
            }
            if (mFreeIds.Count > 0)
            {
                id = mFreeIds.Pop();
                mObjects[id] = o;
            }
            else
            {
                id = mObjects.Count;
                mObjects.Add(o);
            }
            if (byReference)
                mObjectIds[o] = id;
            IntPtr p = LuaNative.lua_newuserdatauv(L, (UIntPtr)8, 0);
            Marshal.WriteInt32(p, Magic);
            Marshal.WriteInt32(p, 4, id);
            pushTypeMeta(L, type);
            LuaNative.lua_setmetatable(L, -2);
            if (byReference)
            {
                LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, CacheRef);
                LuaNative.lua_pushvalue(L, -2);
                LuaNative.lua_rawseti(L, -2, id);
                LuaNative.Pop(L, 1);
            }
        }

        private void loadWrap(IntPtr L, Type type)
        {
            Action<IntPtr> loader;
            if (mWrapsDone.Contains(type) || !mWraps.TryGetValue(type, out loader))
                return;
            mWrapsDone.Add(type);
            loader(L);
        }

        private void pushTypeMeta(IntPtr L, Type type)
        {
            int r;
            if (!mTypeMetas.ContainsKey(type))
                loadWrap(L, type);
            if (!mTypeMetas.TryGetValue(type, out r))
            {
                Utils.BeginObjectRegister(type, L, this, 0, 0, 0, 0);
                Utils.EndObjectRegister(type, L, this, null, null, null, null, null);
                r = mTypeMetas[type];
            }
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, r);
        }

        internal void PushClassTable(IntPtr L, Type type)
        {
            int r;
            if (!mClassTables.ContainsKey(type))
                loadWrap(L, type);
            if (!mClassTables.TryGetValue(type, out r))
            {
                Utils.BeginClassRegister(type, L, reflectionConstructor(type), 0, 0, 0);
                Utils.EndClassRegister(type, L, this);
                r = mClassTables[type];
            }
            LuaNative.lua_rawgeti(L, LuaNative.LUA_REGISTRYINDEX, r);
        }

        internal void SetTypeMeta(Type type, int r)
        {
            mTypeMetas[type] = r;
        }

        internal void SetClassTable(Type type, int r)
        {
            mClassTables[type] = r;
        }

        public object FastGetCSObj(IntPtr L, int index)
        {
            int id = udId(L, index);
            if (id <= 0 || id >= mObjects.Count)
                return null;
            return mObjects[id];
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            return Assignable(L, index, typeof(T));
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            return GetObject(L, index, typeof(T)) as T;
        }

        public void Get<T>(IntPtr L, int index, out T value)
        {
            object o = GetObject(L, index, typeof(T));
            value = o == null ? default(T) : (T)o;
        }

        internal T Get<T>(IntPtr L, int index)
        {
            T value;
            Get(L, index, out value);
            return value;
        }

        public bool Assignable(IntPtr L, int index, Type type)
        {
            Type under = Nullable.GetUnderlyingType(type);
            switch ((LuaTypes)LuaNative.lua_type(L, index))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return !type.IsValueType || under != null;
                case LuaTypes.LUA_TNUMBER:
                    type = under ?? type;
                    return type == typeof(object) || type.IsEnum || (type.IsPrimitive && type != typeof(bool) && type != typeof(IntPtr) && type != typeof(UIntPtr)) || type == typeof(decimal);
                case LuaTypes.LUA_TSTRING:
                    return type == typeof(string) || type == typeof(object) || type == typeof(byte[]);
                case LuaTypes.LUA_TBOOLEAN:
                    return (under ?? type) == typeof(bool) || type == typeof(object);
                case LuaTypes.LUA_TFUNCTION:
                    return type == typeof(object) || type == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(type);
                case LuaTypes.LUA_TTABLE:
                    return type == typeof(object) || type == typeof(LuaTable) || type.IsArray || isList(type) || isDictionary(type)
                        || (!type.IsAbstract && !type.IsInterface && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
                            && (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null));
                case LuaTypes.LUA_TUSERDATA:
                    object o = FastGetCSObj(L, index);
                    return o != null && (type.IsInstanceOfType(o) || (under != null && under.IsInstanceOfType(o)));
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return type == typeof(IntPtr) || type == typeof(object);
            }
            return type == typeof(object);
        }

        private static bool isList(Type type)
        {
            return type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(IList<>));
        }

        private static bool isDictionary(Type type)
        {
            return type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>) || type.GetGenericTypeDefinition() == typeof(IDictionary<,>));
        }

        /// <summary>
        /// The Lua value at index as the given type; null when it cannot become one.
        /// </summary>
        public object GetObject(IntPtr L, int index, Type type)
        {
            index = LuaNative.lua_absindex(L, index);
            Type under = Nullable.GetUnderlyingType(type) ?? type;
            switch ((LuaTypes)LuaNative.lua_type(L, index))
            {
                case LuaTypes.LUA_TNUMBER:
                    bool isInt = LuaNative.lua_isinteger(L, index) != 0;
                    if (type == typeof(object))
                        return isInt ? (object)LuaNative.lua_tointegerx(L, index, IntPtr.Zero) : LuaNative.lua_tonumberx(L, index, IntPtr.Zero);
                    if (under == typeof(string))
                        return LuaNative.ToStringRaw(L, index);
                    long integer = isInt ? LuaNative.lua_tointegerx(L, index, IntPtr.Zero) : (long)LuaNative.lua_tonumberx(L, index, IntPtr.Zero);
                    if (under.IsEnum)
                        return Enum.ToObject(under, integer);
                    if (under == typeof(double) || under == typeof(float) || under == typeof(decimal))
                        return Convert.ChangeType(LuaNative.lua_tonumberx(L, index, IntPtr.Zero), under);
                    if (under == typeof(ulong))
                        return (ulong)integer;
                    if (under.IsPrimitive && under != typeof(bool))
                        return Convert.ChangeType(integer, under);
                    return null;
                case LuaTypes.LUA_TSTRING:
                    if (type == typeof(byte[]))
                        return LuaNative.ToBytes(L, index);
                    if (type == typeof(string) || type == typeof(object))
                        return LuaNative.ToStringRaw(L, index);
                    return null;
                case LuaTypes.LUA_TBOOLEAN:
                    if (under == typeof(bool) || type == typeof(object))
                        return LuaNative.lua_toboolean(L, index) != 0;
                    return null;
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return LuaNative.lua_touserdata(L, index);
                case LuaTypes.LUA_TUSERDATA:
                    object o = FastGetCSObj(L, index);
                    if (o == null || type.IsInstanceOfType(o) || under.IsInstanceOfType(o))
                        return o;
                    if (o is IConvertible && under.IsPrimitive)
                        return Convert.ChangeType(o, under);
                    return null;
                case LuaTypes.LUA_TFUNCTION:
                    if (typeof(Delegate).IsAssignableFrom(type) && type != typeof(Delegate))
                        return getDelegate(L, index, type);
                    if (type == typeof(object) || type == typeof(LuaFunction) || type == typeof(LuaBase))
                        return new LuaFunction(Env, L, index);
                    return null;
                case LuaTypes.LUA_TTABLE:
                    return tableTo(L, index, type);
            }
            return null;
        }

        private Delegate getDelegate(IntPtr L, int index, Type type)
        {
            var key = (LuaNative.lua_topointer(L, index), type);
            Delegate d;
            if (!mDelegates.TryGetValue(key, out d))
            {
                d = DelegateBridge.Create(new LuaFunction(Env, L, index), type);
                mDelegates[key] = d;
            }
            return d;
        }

        private object tableTo(IntPtr L, int index, Type type)
        {
            if (type == typeof(object) || type == typeof(LuaTable) || type == typeof(LuaBase))
                return new LuaTable(Env, L, index);
            int length = (int)LuaNative.lua_rawlen(L, index);
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, length);
                for (int i = 0; i < length; i++)
                {
                    LuaNative.lua_rawgeti(L, index, i + 1);
                    array.SetValue(valueOf(GetObject(L, -1, element), element), i);
                    LuaNative.Pop(L, 1);
                }
                return array;
            }
            if (isList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                for (int i = 0; i < length; i++)
                {
                    LuaNative.lua_rawgeti(L, index, i + 1);
                    list.Add(valueOf(GetObject(L, -1, element), element));
                    LuaNative.Pop(L, 1);
                }
                return list;
            }
            if (isDictionary(type))
            {
                Type[] args = type.GetGenericArguments();
                IDictionary dict = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(args));
                LuaNative.lua_pushnil(L);
                while (LuaNative.lua_next(L, index) != 0)
                {
                    object k = GetObject(L, -2, args[0]);
                    if (k != null)
                        dict[k] = valueOf(GetObject(L, -1, args[1]), args[1]);
                    LuaNative.Pop(L, 1);
                }
                return dict;
            }
            if (type.IsAbstract || type.IsInterface || type == typeof(string) || typeof(Delegate).IsAssignableFrom(type))
                return null;
            if (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            // A plain class or struct: its public fields and properties are read from the table's keys.
            object target = Activator.CreateInstance(type);
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                LuaNative.PushString(L, field.Name);
                if (LuaNative.lua_rawget(L, index) != (int)LuaTypes.LUA_TNIL)
                    field.SetValue(target, valueOf(GetObject(L, -1, field.FieldType), field.FieldType));
                LuaNative.Pop(L, 1);
            }
            foreach (var property in type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                if (!property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                LuaNative.PushString(L, property.Name);
                if (LuaNative.lua_rawget(L, index) != (int)LuaTypes.LUA_TNIL)
                    property.SetValue(target, valueOf(GetObject(L, -1, property.PropertyType), property.PropertyType));
                LuaNative.Pop(L, 1);
            }
            return target;
        }

        /// <summary>
        /// Null stands for a value type's default.
        /// </summary>
        internal static object valueOf(object o, Type type)
        {
            if (o == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                return Activator.CreateInstance(type);
            return o;
        }
    }
}
