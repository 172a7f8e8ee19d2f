/*
 * An attribute for classes that records the single service type given to its constructor, read
 * back through ServiceType.
 */
using System;

namespace Blaze.Service
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public ServiceAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; private set; }
    }
}
