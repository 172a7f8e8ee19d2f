// Stand-in for Unity's script messaging (part of the Unity engine, not available here): finds and calls message methods by name.
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> sCache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();

        private static MethodInfo[] find(Type type, string name)
        {
            return sCache.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == key.Item2 && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
                    if (found.Length > 0)
                        return found;
                }
                return new MethodInfo[0];
            });
        }

        /// <summary>Calls the message method; its exception is logged as Unity does. False if there is none.</summary>
        public static bool Send(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
        {
            if (find(target.GetType(), name).Length == 0)
                return false;
            var result = Call(target, name, arg, hasArg);
            if (result is System.Collections.IEnumerator routine && target && target.gameObject.activeInHierarchy)
                target.StartCoroutine(routine);
            return true;
        }

        public static object Call(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            MethodInfo method = null;
            foreach (var m in find(target.GetType(), name))
            {
                var ps = m.GetParameters();
                if (hasArg ? ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)) : ps.Length == 0)
                {
                    method = m;
                    break;
                }
                if (method == null && ps.Length == 1 && !hasArg)
                    method = m;
                if (method == null && ps.Length == 0 && hasArg)
                    method = m;
            }
            if (method == null)
                return null;
            var ps2 = method.GetParameters();
            object[] args = ps2.Length == 0 ? null : new[] { hasArg ? arg : (ps2[0].ParameterType.IsValueType ? Activator.CreateInstance(ps2[0].ParameterType) : null) };
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
