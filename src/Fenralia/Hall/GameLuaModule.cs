/*
 * Represents a game as a Lua module without an environment of its own. Env and Require both go to
 * the DynamicLuaModule held by the bootstrap, so the game's scripts run in that module's Lua
 * state. Dispose only raises Disposed so the owner can drop its reference, and Initialize and
 * Reload do nothing.
 */
using Blaze;
using Blaze.Logging;
using System;
using XLua;

namespace Fenralia.Hall
{
    public class GameLuaModule : Blaze.ILuaModule
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(GameLuaModule));

        public GameLuaModule(string name)
        {
            Name = name;
        }

        public event EventHandler Disposed;

        public event Action Reloading;

        public LuaEnv Env
        {
            get { return ((DynamicLuaModule)Blaze.Bootstrap.Instance.LuaModule).Env; }
        }

        public string Name { get; private set; }

        public void Dispose()
        {
            mLogger.Debug("[GameEnv]Dispose");
            if (Disposed != null)
            {
                Disposed(this, EventArgs.Empty);
            }
        }

        public object[] DoString(string script)
        {
            return Env.DoString(script);
        }

        public void Initialize()
        {
        }

        public void Reload()
        {
        }

        public LuaTable Require(string path)
        {
            return ((DynamicLuaModule)Blaze.Bootstrap.Instance.LuaModule).Require(path);
        }
    }
}
