// Stands in for XLua's reflection access: C# members that have no generated wrap, looked up by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XLua.LuaDLL;

namespace XLua
{
    public partial class ObjectTranslator
    {
        private const BindingFlags InstanceFlags = BindingFlags.Public | BindingFlags.Instance;
        private const BindingFlags StaticFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        private readonly Dictionary<(Type, string, bool), lua_CSFunction> mMethodFunctions = new Dictionary<(Type, string, bool), lua_CSFunction>();
        private lua_CSFunction mIndexFallback;
        private lua_CSFunction mNewIndexFallback;
        private lua_CSFunction mToString;
        private lua_CSFunction mEquals;
        private lua_CSFunction mInvokeDelegate;
        private lua_CSFunction mLength;

        internal lua_CSFunction IndexFallback => mIndexFallback ?? (mIndexFallback = objectIndex);
        internal lua_CSFunction NewIndexFallback => mNewIndexFallback ?? (mNewIndexFallback = objectNewIndex);
        internal lua_CSFunction ToStringFunction => mToString ?? (mToString = objectToString);
        internal lua_CSFunction EqualsFunction => mEquals ?? (mEquals = objectEquals);
        internal lua_CSFunction InvokeDelegateFunction => mInvokeDelegate ?? (mInvokeDelegate = invokeDelegate);
        internal lua_CSFunction LengthFunction => mLength ?? (mLength = objectLength);

        private int objectIndex(IntPtr L)
        {
            object o = FastGetCSObj(L, 1);
            if (o == null)
                return Lua.luaL_error(L, "attempt to index a released C# object");
            if (LuaNative.lua_type(L, 2) == (int)LuaTypes.LUA_TNUMBER && o is IList list)
            {
                Push(L, list[(int)LuaNative.lua_tointegerx(L, 2, IntPtr.Zero)]);
                return 1;
            }
            string name = Lua.lua_tostring(L, 2);
            if (name == null)
                return 0;
            return pushMember(L, o.GetType(), o, name, false);
        }

        private int objectNewIndex(IntPtr L)
        {
            object o = FastGetCSObj(L, 1);
            if (o == null)
                return Lua.luaL_error(L, "attempt to index a released C# object");
            if (LuaNative.lua_type(L, 2) == (int)LuaTypes.LUA_TNUMBER && o is IList list)
            {
                Type element = list.GetType().IsArray ? list.GetType().GetElementType() : elementType(list.GetType());
                list[(int)LuaNative.lua_tointegerx(L, 2, IntPtr.Zero)] = valueOf(GetObject(L, 3, element), element);
                return 0;
            }
            return setMember(L, o.GetType(), o, Lua.lua_tostring(L, 2));
        }

        private static Type elementType(Type listType)
        {
            foreach (Type i in listType.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                    return i.GetGenericArguments()[0];
            }
            return typeof(object);
        }

        internal lua_CSFunction StaticIndex(Type type)
        {
            return L =>
            {
                string name = Lua.lua_tostring(L, 2);
                if (name == null)
                    return 0;
                Type nested = type.GetNestedType(name, BindingFlags.Public);
                if (nested != null)
                {
                    PushClassTable(L, nested);
                    LuaNative.lua_pushboolean(L, 1);
                    return 2;
                }
                return pushMember(L, type, null, name, true);
            };
        }

        internal lua_CSFunction StaticNewIndex(Type type)
        {
            return L => setMember(L, type, null, Lua.lua_tostring(L, 2));
        }

        /// <summary>
        /// Pushes the member's value; a method or event pushes a function and true, so Lua caches it.
        /// </summary>
        private int pushMember(IntPtr L, Type type, object target, string name, bool isStatic)
        {
            BindingFlags flags = isStatic ? StaticFlags : InstanceFlags;
            PropertyInfo property = findProperty(type, name, flags);
            if (property != null)
            {
                Push(L, property.GetValue(target));
                return 1;
            }
            FieldInfo field = type.GetField(name, flags);
            if (field != null)
            {
                Push(L, field.GetValue(target));
                return 1;
            }
            lua_CSFunction fn = methodFunction(type, name, isStatic);
            if (fn == null)
                return 0;
            PushCSFunction(L, fn);
            LuaNative.lua_pushboolean(L, 1);
            return 2;
        }

        private static PropertyInfo findProperty(Type type, string name, BindingFlags flags)
        {
            foreach (PropertyInfo p in type.GetProperties(flags))
            {
                if (p.Name == name && p.GetIndexParameters().Length == 0)
                    return p;
            }
            return null;
        }

        private int setMember(IntPtr L, Type type, object target, string name)
        {
            BindingFlags flags = target == null ? StaticFlags : InstanceFlags;
            PropertyInfo property = name == null ? null : findProperty(type, name, flags);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, valueOf(GetObject(L, 3, property.PropertyType), property.PropertyType));
                return 0;
            }
            FieldInfo field = name == null ? null : type.GetField(name, flags);
            if (field != null && !field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(target, valueOf(GetObject(L, 3, field.FieldType), field.FieldType));
                return 0;
            }
            return Lua.luaL_error(L, "no writable member '" + name + "' in " + type.FullName);
        }

        private lua_CSFunction methodFunction(Type type, string name, bool isStatic)
        {
            var key = (type, name, isStatic);
            lua_CSFunction fn;
            if (mMethodFunctions.TryGetValue(key, out fn))
                return fn;
            BindingFlags flags = isStatic ? StaticFlags : InstanceFlags;
            MethodInfo[] methods = type.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
            EventInfo ev = type.GetEvent(name, flags);
            if (methods.Length > 0)
                fn = L => invokeMethods(L, methods, isStatic ? 1 : 2, isStatic);
            else if (ev != null)
                fn = L => changeEvent(L, ev, isStatic);
            mMethodFunctions[key] = fn;
            return fn;
        }

        private lua_CSFunction reflectionConstructor(Type type)
        {
            ConstructorInfo[] ctors = type.GetConstructors();
            return L =>
            {
                if (type.IsValueType && LuaNative.lua_gettop(L) == 1)
                {
                    Push(L, Activator.CreateInstance(type));
                    return 1;
                }
                if (ctors.Length == 0)
                    return Lua.luaL_error(L, type.FullName + " does not have a constructor!");
                return invokeMethods(L, ctors, 2, true);
            };
        }

        private int changeEvent(IntPtr L, EventInfo ev, bool isStatic)
        {
            int first = isStatic ? 1 : 2;
            object target = isStatic ? null : FastGetCSObj(L, 1);
            Delegate handler = GetObject(L, first + 1, ev.EventHandlerType) as Delegate;
            if (handler == null)
                return Lua.luaL_error(L, "#" + (first + 1) + " need " + ev.EventHandlerType.FullName + "!");
            if (Lua.xlua_is_eq_str(L, first, "+"))
                ev.AddEventHandler(target, handler);
            else if (Lua.xlua_is_eq_str(L, first, "-"))
                ev.RemoveEventHandler(target, handler);
            else
                return Lua.luaL_error(L, "invalid arguments to " + ev.DeclaringType.FullName + "." + ev.Name + "!");
            return 0;
        }

        /// <summary>
        /// Calls the first overload whose parameters take the Lua arguments by count and type.
        /// Out parameters take no argument; they and ref parameters come back after the return value.
        /// </summary>
        private int invokeMethods(IntPtr L, MethodBase[] methods, int first, bool isStatic)
        {
            object target = null;
            if (!isStatic)
            {
                target = FastGetCSObj(L, 1);
                if (target == null)
                    return Lua.luaL_error(L, "invalid self for " + methods[0].DeclaringType.FullName + "." + methods[0].Name + ": call it with ':'");
            }
            int count = LuaNative.lua_gettop(L) - first + 1;
            MethodBase best = null;
            object[] bestArgs = null;
            int bestScore = int.MaxValue;
            foreach (MethodBase method in methods)
            {
                object[] candidate;
                int score;
                // This stub calls the match with the lowest score, so the argument types decide
                // between overloads, while XLua calls the first overload in its list whose check
                // passes.
                if (tryArguments(L, method.GetParameters(), first, count, out candidate, out score) && score < bestScore)
                {
                    best = method;
                    bestArgs = candidate;
                    bestScore = score;
                }
            }
            if (best != null)
            {
                object[] args = bestArgs;
                ParameterInfo[] parameters = best.GetParameters();
                object result = best is ConstructorInfo ctor ? ctor.Invoke(args) : best.Invoke(target, args);
                int n = 0;
                if (best is ConstructorInfo || ((MethodInfo)best).ReturnType != typeof(void))
                {
                    Push(L, result);
                    n++;
                }
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].ParameterType.IsByRef)
                    {
                        Push(L, args[i]);
                        n++;
                    }
                }
                return n;
            }
            return Lua.luaL_error(L, "invalid arguments to " + methods[0].DeclaringType.FullName + "." + methods[0].Name + "!");
        }

        private bool tryArguments(IntPtr L, ParameterInfo[] parameters, int first, int count, out object[] args, out int score)
        {
            args = new object[parameters.Length];
            score = 0;
            int index = first;
            int last = first + count - 1;
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo p = parameters[i];
                Type type = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                if (p.IsOut)
                {
                    args[i] = valueOf(null, type);
                    continue;
                }
                bool isParams = i == parameters.Length - 1 && type.IsArray && p.IsDefined(typeof(ParamArrayAttribute));
                if (isParams && !(index == last && LuaNative.lua_type(L, index) == (int)LuaTypes.LUA_TTABLE && Assignable(L, index, type)))
                {
                    Type element = type.GetElementType();
                    Array rest = Array.CreateInstance(element, Math.Max(0, last - index + 1));
                    for (int k = 0; index <= last; k++, index++)
                    {
                        if (!Assignable(L, index, element))
                            return false;
                        rest.SetValue(valueOf(GetObject(L, index, element), element), k);
                    }
                    args[i] = rest;
                    score += 4;
                    continue;
                }
                if (index > last)
                {
                    if (!p.HasDefaultValue)
                        return false;
                    args[i] = p.DefaultValue;
                    score += 2;
                    continue;
                }
                if (!Assignable(L, index, type))
                    return false;
                score += distance(L, index, type);
                args[i] = valueOf(GetObject(L, index, type), type);
                index++;
            }
            return index > last;
        }

        /// <summary>
        /// How far an assignable Lua value is from the parameter type: 0 is the natural match.
        /// </summary>
        private int distance(IntPtr L, int index, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object))
                return 3;
            switch ((LuaTypes)LuaNative.lua_type(L, index))
            {
                case LuaTypes.LUA_TNUMBER:
                    bool isFloat = type == typeof(double) || type == typeof(float) || type == typeof(decimal);
                    if (LuaNative.lua_isinteger(L, index) != 0)
                        return type == typeof(int) || type == typeof(long) ? 0 : isFloat ? 2 : 1;
                    return type == typeof(double) ? 0 : isFloat ? 1 : 2;
                case LuaTypes.LUA_TUSERDATA:
                    object o = FastGetCSObj(L, index);
                    return o != null && o.GetType() == type ? 0 : 1;
                case LuaTypes.LUA_TSTRING:
                    return type == typeof(string) ? 0 : 1;
            }
            return 0;
        }

        private int objectToString(IntPtr L)
        {
            object o = FastGetCSObj(L, 1);
            LuaNative.PushString(L, o == null ? "released C# object" : o.ToString() + ": " + o.GetHashCode());
            return 1;
        }

        private int objectEquals(IntPtr L)
        {
            object a = FastGetCSObj(L, 1);
            object b = FastGetCSObj(L, 2);
            LuaNative.lua_pushboolean(L, a != null && a.Equals(b) ? 1 : 0);
            return 1;
        }

        private int objectLength(IntPtr L)
        {
            object o = FastGetCSObj(L, 1);
            LuaNative.lua_pushinteger(L, o is ICollection c ? c.Count : 0);
            return 1;
        }

        private int invokeDelegate(IntPtr L)
        {
            Delegate d = FastGetCSObj(L, 1) as Delegate;
            if (d == null)
                return Lua.luaL_error(L, "attempt to call a non-delegate C# object");
            MethodInfo invoke = d.GetType().GetMethod("Invoke");
            ParameterInfo[] parameters = invoke.GetParameters();
            object[] args;
            int score;
            if (!tryArguments(L, parameters, 2, LuaNative.lua_gettop(L) - 1, out args, out score))
                return Lua.luaL_error(L, "invalid arguments to " + d.GetType().FullName);
            object result = d.DynamicInvoke(args);
            if (invoke.ReturnType == typeof(void))
                return 0;
            Push(L, result);
            return 1;
        }
    }
}
