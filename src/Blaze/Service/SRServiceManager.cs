using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Blaze.Service
{
    /// <summary>
    /// Registry of services by type. GetService creates a missing service from, in order: a
    /// static method marked [ServiceConstructor(type)], a type marked [Service(type)], or the
    /// type itself when it is concrete. Components get a GameObject of their own.
    /// </summary>
    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> mServices = new Dictionary<Type, object>();

        /// <summary>
        /// The number of services still waiting for their dependencies.
        /// </summary>
        public static int LoadingCount { get; set; }

        public static bool HasService(Type type)
        {
            object service;
            if (!mServices.TryGetValue(type, out service))
            {
                return false;
            }
            // A destroyed component no longer counts.
            var unityObject = service as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) ? unityObject != null : service != null;
        }

        /// <summary>
        /// Returns null when the service can be neither found nor created.
        /// </summary>
        public static object GetService(Type type)
        {
            if (HasService(type))
            {
                return mServices[type];
            }
            var service = create(type);
            if (service != null && !HasService(type))
            {
                mServices[type] = service;
            }
            return service;
        }

        internal static void RegisterService(Type type, object service)
        {
            mServices[type] = service;
        }

        internal static void UnRegisterService(Type type, object service)
        {
            object current;
            if (mServices.TryGetValue(type, out current) && ReferenceEquals(current, service))
            {
                mServices.Remove(type);
            }
        }

        private static object create(Type type)
        {
            Type implementation = null;
            // Looked for in the service type's assembly and in this one.
            foreach (var assembly in new HashSet<Assembly> { type.Assembly, typeof(SRServiceManager).Assembly })
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (var candidate in types)
                {
                    if (candidate == null)
                    {
                        continue;
                    }
                    foreach (var method in candidate.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        var ctor = method.GetCustomAttribute<ServiceConstructorAttribute>();
                        if (ctor != null && ctor.ServiceType == type && method.GetParameters().Length == 0)
                        {
                            return method.Invoke(null, null);
                        }
                    }
                    var attribute = candidate.GetCustomAttribute<ServiceAttribute>();
                    if (implementation == null && attribute != null && attribute.ServiceType == type)
                    {
                        implementation = candidate;
                    }
                }
            }
            if (implementation == null && !type.IsAbstract && !type.IsInterface)
            {
                implementation = type;
            }
            if (implementation == null)
            {
                return null;
            }
            if (typeof(Component).IsAssignableFrom(implementation))
            {
                var go = new GameObject("SR_" + implementation.Name);
                return go.AddComponent(implementation);
            }
            return Activator.CreateInstance(implementation);
        }
    }
}
