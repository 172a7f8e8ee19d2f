/*
 * Each call returns a new Log named after the type's short name.
 */
using System;
using Blaze.Logging;

namespace Blaze
{
    public static class LogManager
    {
        public static Log GetLogger(Type type)
        {
            return new Log(type.Name);
        }
    }
}
