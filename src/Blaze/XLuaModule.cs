using System;
using System.Collections;
using XLua;

namespace Blaze
{
    /// <summary>
    /// The Lua environment of the game: created by CreateEnv, with the generated wraps registered,
    /// then the entry module is required. Reload drops the environment and starts again.
    /// </summary>
    public class XLuaModule : ILuaModule
    {
        public const string EntryModule = "main";

        public event Action Reloading;

        public LuaEnv Env { get; private set; }

        protected virtual LuaEnv CreateEnv()
        {
            return new LuaEnv();
        }

        public void Initialize()
        {
            Env = CreateEnv();
            XLua_Gen_Initer_Register__.Init(Env);
            Require(EntryModule);
        }

        public void Reload()
        {
            Reloading?.Invoke();
            if (Env != null)
            {
                // The objects Reloading destroyed go at the end of the frame and call the old env
                // until then, so it is disposed on the frame after.
                CoroutineManager.StartNew(disposeAfterFrame(Env));
                Env = null;
            }
            Initialize();
        }

        private static IEnumerator disposeAfterFrame(LuaEnv env)
        {
            yield return YielderFactory.WaitForEndOfFrame();
            yield return null;
            env.Dispose();
        }

        public LuaTable Require(string path)
        {
            using (var require = Env.Global.Get<LuaFunction>("require"))
            {
                return require.Call(path)[0] as LuaTable;
            }
        }

        public object[] DoString(string script)
        {
            return Env.DoString(script);
        }
    }
}
