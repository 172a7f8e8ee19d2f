/*
 * Unity entry component that starts the app once: Start runs OnStartup, which initializes the
 * main-thread fiber, migrates when the app version changed, mounts the file system for the
 * configured resource version, then initializes Lua. Mounting and Lua initialization each retry
 * after escalating recovery: first resetting app.config and, for mounting only, then running a
 * file-system self-repair. ReloadLua remounts and reloads Lua with a cleared config cache.
 * Subclasses hook OnMigrate and OnShutdown, and OnDestroy calls OnShutdown.
 */
using System;
using UnityEngine;
using Blaze.FileSystems;
using Blaze.Loaders;
using Blaze.Logging;
using Blaze.Pooling;

namespace Blaze
{

    /// <summary>
    /// 启动器
    /// </summary>
    /// <remarks>
    /// 启动的核心时序：
    /// <list type="number">
    /// <item><see cref="Awake"/></item>
    /// <item><see cref="Start"/></item>
    /// <item><see cref="OnStartup"/></item>
    /// <item><see cref="OnDestroy"/></item>
    /// <item><see cref="OnShutdown"/></item>
    /// </list>
    /// </remarks>
    public class Bootstrap : MonoBehaviour
    {

        private static readonly Log mLog = LogManager.GetLogger(typeof(Bootstrap));

        /// <summary>
        /// 实例
        /// </summary>
        public static Bootstrap Instance { get; private set; }

        /// <summary>
        /// Makes OnStartup run at most once even if Start is also called explicitly.
        /// </summary>
        private bool mIsStarted;

        private ILuaModule mLuaModule;

        /// <summary>
        /// Lua脚本系统
        /// </summary>
        public virtual ILuaModule LuaModule
        {
            get
            {
                // Created lazily on first use; subclasses can override the property to supply
                // another module.
                if (mLuaModule == null)
                {
                    mLuaModule = new XLuaModule();
                }
                return mLuaModule;
            }
        }

        public void ReloadLua()
        {
            // Unmounting and clearing the config cache first makes the remount reread app.config
            // from disk, so a changed res_version takes effect.
            FileSystem.Default.UnmountAll();
            AppConfigManager.ResetCache();
            mountFileSystem();
            LuaModule.Reload();
        }

        protected void Awake()
        {
            // A later Awake on another instance replaces this reference.
            Instance = this;
        }

        public void Start()
        {
            if (mIsStarted)
            {
                return;
            }
            OnStartup();
            // Set only after OnStartup returns, so if OnStartup throws, the flag stays false and a
            // later Start runs it again.
            mIsStarted = true;
        }

        protected void OnDestroy()
        {
            OnShutdown();
        }

        protected virtual void OnMigrate(string old, string current)
        {
            
        }

        protected virtual void OnShutdown()
        {

        }

        protected virtual void OnStartup()
        {
            mLog.Info("[Bootstrap]startup at " + Time.realtimeSinceStartup);

            MainThreadFiber.Initialize();

            // Migration runs before mounting because it resets app.config, which
            // mountFileSystemInternal reads through AppConfigManager.
            migrateVersion();

            mountFileSystem();

            initLuaModule();
        }

        void initLuaModule() {
            try
            {
                LuaModule.Initialize();
                return;
            }
            catch (Exception e)
            {
                //修复
                mLog.Error("[Bootstrap]启动Lua环境系统失败，重置版本：" + e.Message + " " + e.StackTrace);
                // Drops persisted config, manifests, loaders, pooled objects and mounts so the
                // retry starts from the StreamingAssets defaults; a second failure is only logged.
                AppConfigManager.Reset<AppConfig>();
                AssetBundleLoader.ManifestRepository.Invalidate();
                AssetLoaderPool.UnloadAll();
                GameObjectPoolManager.Instance.ClearAll();
                Resources.UnloadUnusedAssets();
                FileSystem.Default.UnmountAll();
            }
            try
            {
                mountFileSystem();
                LuaModule.Initialize();
            }
            catch (Exception e)
            {
                mLog.Error("[Bootstrap]修复Lua环境失败，彻底损坏：" + e.Message + " " + e.StackTrace);
            }
        }

        void migrateVersion()
        {
            //检查版本号是否变化，变化则进行自动迁移
            var oldConfig = AppConfigManager.LoadFromPersistent<AppConfig>();
            // No persisted app.config means a first install.
            if (oldConfig == null)
            {
                //第一次安装，不需要迁移
                return;
            }
            var currentVersionName = Application.version;
            var oldVersionName = oldConfig.version_name;
            if (currentVersionName == oldVersionName)
            {
                //没有变化,不需要处理
                return;
            }
            mLog.Info($"[Bootstrap]开始版本迁移 {oldVersionName} -> {currentVersionName}");
            try
            {
                // Exceptions from the subclass hook are logged and do not stop startup.
                OnMigrate(oldVersionName, currentVersionName);
            }
            catch (Exception e)
            {
                mLog.Error($"[Bootstrap]版本迁移 {oldVersionName} -> {currentVersionName} 失败：" + e.Message + " " + e.StackTrace);
            }
            finally
            {
                //迁移完成后重置App启动配置，避免重复迁移
                AppConfigManager.Reset<AppConfig>();
                // Since the persisted file is deleted, LoadFromPersistent returns null on later
                // launches until app.config is saved again, so migration does not repeat.
                mLog.Info("[Bootstrap]app.config已重置");
            }
        }

        void mountFileSystem()
        {
            try
            {
                mountFileSystemInternal();
                return;
            }
            catch (Exception e)
            {
                mLog.Error("[Bootstrap]挂载文件系统失败，重置版本：" + e.Message + " " + e.StackTrace);
                // First recovery step: remount with app.config reset to its StreamingAssets
                // defaults.
                AppConfigManager.Reset<AppConfig>();
            }
            try
            {
                mountFileSystemInternal();
                return;
            }
            catch (Exception e)
            {
                mLog.Error("[Bootstrap]挂载文件系统失败，重置文件系统：" + e.Message + " " + e.StackTrace);
            }
            try
            {
                // The repair runs on the thread pool; the mount waits until it is done.
                var repair = FileSystem.Default.SelfRepair();
                // Polls every 10 ms with no time limit; it continues only once IsDone is true.
                while (!repair.IsDone)
                {
                    System.Threading.Thread.Sleep(10);
                }
                mountFileSystemInternal();
            }
            catch (Exception e)
            {
                mLog.Error("[Bootstrap]修复文件系统失败，彻底损坏：" + e.Message + " " + e.StackTrace);
            }
        }

        void mountFileSystemInternal()
        {
            
            var appConfig = AppConfigManager.Get<AppConfig>();
            // Mounts the res_version from the merged config that Get returns, so it depends on the
            // cache state left by earlier steps.
            FileSystem.Default.Mount(appConfig.res_version, false);
        }

    }

}
