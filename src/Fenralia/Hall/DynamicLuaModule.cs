/*
 * Owns the hall's Lua environment and at most one game module, whose Env is taken from the
 * bootstrap's DynamicLuaModule. CreateGame subscribes to the game's Disposed event, so the
 * reference is cleared whether the game is disposed here or by another caller. InvokeGame and
 * InvokeHall pass JSON strings between the two sides by calling global Lua functions.
 */
using Blaze.Logging;
using Blaze.LuaExtensions;
using Blaze.LuaExtensions.FileLoaders;
using Blaze.FileSystems;
using System;
using XLua;
using XLua.LuaDLL;
using Blaze;

namespace Fenralia.Hall
{
    public class DynamicLuaModule : XLuaModule
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(DynamicLuaModule));

        public GameLuaModule Game { get; private set; }

        public XLuaModule Hall
        {
            get { return this; }
        }

        public GameLuaModule CreateGame(string name)
        {
            // Only one game may exist at a time; DisposeGame must be called before creating
            // another.
            if (Game != null)
                throw new InvalidOperationException();
            Game = new GameLuaModule(name);
            Game.Disposed += onGameEnvDisposed;
            return Game;
        }

        public void DisposeGame()
        {
            if (Game == null)
                return;
            // Dispose raises Disposed, and its handler already sets Game to null, so Game is null
            // once this method returns either way.
            Game.Dispose();
            Game = null;
        }

        public void InvokeGame(string json)
        {
            // Calls the global Lua function at the path Game.FromHall with the JSON; a game must
            // have been created first.
            Game.Env.Global.GetInPath<LuaFunction>("Game.FromHall").Action(json);
        }

        public void InvokeHall(string json)
        {
            Env.Global.GetInPath<LuaFunction>("GameManager.FromGame").Action(json);
        }

        protected override LuaEnv CreateEnv()
        {
            var env = new LuaEnv();
            // In debug mode, a loader for the "lua" folder under the persistent data path is added
            // before the file-system loader, so scripts in that folder are tried first.
            if (AppConfigManager.Get<AppConfig>().debug_mode)
            {
                env.AddLoader(new FromDirectory(PathUtility.GetPersistentDataPath("lua")).ReadFile);
            }
            env.AddLoader(new FromFileSystem(FileSystem.Default).ReadFile);
            // Registers native libraries under these module names so that Lua code can require
            // them.
            env.AddBuildin("rapidjson", Lua.LoadRapidJson);
            env.AddBuildin("ai_xiangqi", Lua.LoadAIXiangQi);
            env.AddBuildin("ai_weiqi", Lua.LoadAIWeiQi);
            env.AddBuildin("ai_wuziqi", Lua.LoadAIWuZiQi);

            return env;
        }

        private void onGameEnvDisposed(object sender, EventArgs e)
        {
            // Unsubscribes before clearing so that this module no longer listens to the disposed
            // game.
            Game.Disposed -= onGameEnvDisposed;
            Game = null;
        }
    }
}
