using System;

namespace Blaze.Service
{
    /// <summary>
    /// Only structs can carry this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct)]
    public sealed class ServiceAttribute : Attribute
    {
        public ServiceAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; private set; }
    }
}
