using System;

namespace Blaze.Service
{
    /// <summary>   
    ///     Decorates a method that acts as a selector for select dependencies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method )]
    public sealed class ServiceSelectorAttribute : Attribute
    {
        /// <summary>
        /// ServiceType links the decorated selector method to the service it selects for.
        /// </summary>
        public ServiceSelectorAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        /// <summary>
        ///     The service type to use the selector with.
        /// </summary>
        public Type ServiceType { get; private set; }
    }


    /// <summary>
    ///     Decorates a constructor for dependency injection.
    ///     (This allows for multiple constructors not normally allowed.)
    /// </summary>
    [AttributeUsage(AttributeTargets.Method )]
    public sealed class ServiceConstructorAttribute : Attribute
    {
        /// <summary>
        /// ServiceType links the decorated method to the service it constructs.
        /// </summary>
        public ServiceConstructorAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        /// <summary>
        ///     The service type to use the constructor with.
        /// </summary>
        public Type ServiceType { get; private set; }
    }
}
