/*
 * Customises Blaze startup: before the base startup runs, it installs the composite manifest
 * repository, keeps the screen awake and caps the frame rate at 60. It also supplies a
 * DynamicLuaModule as the Lua module.
 */
using Blaze;
using Blaze.FileSystems;
using Blaze.Loaders;
using Blaze.Logging;
using UnityEngine;

namespace Fenralia.Hall
{
    public class Bootstrap : global::Blaze.Bootstrap
    {
        protected override void OnStartup()
        {
            AssetBundleLoader.ManifestRepository = new CompositeAssetBundleManifestRepository();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = 60;

            base.OnStartup();
        }

        private static readonly Log mLog = LogManager.GetLogger(typeof(Bootstrap));

        public override ILuaModule LuaModule { get; } = new DynamicLuaModule();
    }
}
