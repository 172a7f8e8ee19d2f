/*
 * Lua module contract covering initialization, reload with a Reloading event, require and string
 * execution.
 */
using System;
using Blaze.Logging;
using XLua;

namespace Blaze
{
    public interface ILuaModule
    {
        event Action Reloading;

        void Initialize();

        void Reload();

        LuaTable Require( string path );

        object[] DoString( string script );
    }
}
