// Stands in for XLua's delegate bridge: a C# delegate of any type that calls a Lua function.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace XLua
{
    public partial class DelegateBridge
    {
        private static readonly MethodInfo sInvoke = typeof(DelegateBridge).GetMethod(nameof(Invoke));
        private static readonly MethodInfo sInvokeAs = typeof(DelegateBridge).GetMethod(nameof(InvokeAs));

        private readonly LuaFunction mFunction;

        private DelegateBridge(LuaFunction function)
        {
            mFunction = function;
        }

        public void Invoke(object[] args)
        {
            mFunction.Call(args);
        }

        public T InvokeAs<T>(object[] args)
        {
            // Only the first result is read; XLua also fills out and ref parameters from further
            // results.
            object[] results = mFunction.Call(args);
            if (results.Length == 0 || results[0] == null)
                return default(T);
            if (results[0] is T t)
                return t;
            return (T)Convert.ChangeType(results[0], Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        internal static Delegate Create(LuaFunction function, Type delegateType)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression args = Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object))));
            Expression target = Expression.Constant(new DelegateBridge(function));
            Expression body = invoke.ReturnType == typeof(void)
                ? Expression.Call(target, sInvoke, args)
                : Expression.Call(target, sInvokeAs.MakeGenericMethod(invoke.ReturnType), args);
            return Expression.Lambda(delegateType, body, parameters).Compile();
        }
    }
}
