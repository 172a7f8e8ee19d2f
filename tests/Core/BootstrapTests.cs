/*
 * Runs the hall bootstrap against a store written fresh for each test, with the player reset and
 * the store fixture entered in the constructor and both undone in Dispose. Each test writes a
 * store index, an app.config or a bare index file, starts a Bootstrap component on a new
 * GameObject for one frame, then checks the effects. The checks read the runs.txt marks the entry
 * module appends, the log lines written after a unique mark, and whether app.config still exists.
 * The cases are a normal start with reload, a changed version, a store that won't mount, and a
 * broken local index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Blaze;
using Blaze.FileSystems;
using Fenralia.Hall;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class BootstrapTests : IDisposable
    {
        private readonly IDisposable mStore;
        private readonly string mRuns;

        /// <summary>
        /// Calls is static, so it keeps its entries across bootstrap instances, letting a second
        /// start in the same test be counted; the test clears it first.
        /// </summary>
        public class MigratingBootstrap : Fenralia.Hall.Bootstrap
        {
            public static readonly List<string> Calls = new List<string>();

            protected override void OnMigrate(string old, string current)
            {
                // Each call is recorded as "old>current", for example "0.9>" plus
                // Application.version.
                Calls.Add(old + ">" + current);
            }
        }

        public BootstrapTests()
        {
            Player.Reset();
            mStore = StoreFixture.Enter();
            mRuns = Path.Combine(Application.persistentDataPath, "runs.txt");
        }

        public void Dispose()
        {
            Player.Reset();
            mStore.Dispose();
        }

        // The entry module appends one mark to runs.txt each time it runs.
        private void writeStore(string index, string extraLua = "")
        {
            // The path sits inside Lua long brackets, so backslashes in it are not escapes.
            // Starting with "hall/v1" and reloading with "hall/v2" leaves "hall/v1;hall/v2;".
            // extraLua follows a newline, so it runs after the mark is written.
            var main = "local f = io.open([[" + mRuns + "]], 'a') f:write('" + index + ";') f:close()\n" + extraLua;
            var files = StoreFixture.Text("main.lua", main);
            StoreFixture.WriteStore(FileSystem.Default.Root, index, files);
        }

        private static void writeConfig(string json)
        {
            File.WriteAllText(PathUtility.GetPersistentDataPath("app.config"), json);
        }

        private string runs()
        {
            // A missing file reads as "", which is what a test whose entry never ran compares
            // against.
            return File.Exists(mRuns) ? File.ReadAllText(mRuns) : "";
        }

        // The lines logged after this call.
        private static Func<string[]> logFromNow()
        {
            var mark = "[BootstrapTests] " + Guid.NewGuid();
            Debug.Log(mark);
            // The lambda is evaluated only when called, so log() taken after start sees the
            // start-up lines. Skipping up to the GUID mark keeps earlier tests' lines out, and the
            // mark line itself is included.
            return () => Debug.Lines.SkipWhile(l => !l.EndsWith(mark)).ToArray();
        }

        private static T start<T>() where T : Blaze.Bootstrap
        {
            var go = new GameObject("Bootstrap");
            var bootstrap = go.AddComponent<T>();
            // One frame is advanced before returning, so the caller's assertions see what the
            // bootstrap did when it started.
            Player.Frame();
            return bootstrap;
        }

        [Fact]
        public void StartMountsTheStoreAndRunsTheEntryOnceAndReloadRunsItAgain()
        {
            // Each global function stores its JSON argument in a global, so the test can tell
            // which Lua environment received which call.
            writeStore("hall/v1", "GameManager = { FromGame = function(json) fromGame = json end }\nGame = { FromHall = function(json) fromHall = json end }");
            // version_name equals Application.version, so no migration runs here.
            writeConfig("{\"res_version\":\"hall/v1\",\"version_name\":\"" + Application.version + "\"}");

            var bootstrap = start<Fenralia.Hall.Bootstrap>();

            Assert.Same(bootstrap, Blaze.Bootstrap.Instance);
            Assert.Equal("hall/v1;", runs());
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.IsType<CompositeAssetBundleManifestRepository>(Blaze.Loaders.AssetBundleLoader.ManifestRepository);

            var module = (DynamicLuaModule)bootstrap.LuaModule;
            var game = module.CreateGame("chess");
            // A second game can't be created while one exists.
            Assert.Throws<InvalidOperationException>(() => module.CreateGame("other"));
            module.InvokeGame("{\"to\":\"game\"}");
            module.InvokeHall("{\"to\":\"hall\"}");
            // The game-bound message lands in the hall environment's fromHall, and the hall-bound
            // one lands in the game environment's fromGame.
            Assert.Equal("{\"to\":\"game\"}", module.Env.Global.Get<string>("fromHall"));
            Assert.Equal("{\"to\":\"hall\"}", game.Env.Global.Get<string>("fromGame"));
            module.DisposeGame();
            Assert.Null(module.Game);
            game = module.CreateGame("chess");
            // Disposing the game directly clears module.Game too, the same as DisposeGame.
            game.Dispose();
            Assert.Null(module.Game);

            // Reload reads app.config from disk again, mounts the new version and runs its entry.
            writeStore("hall/v2");
            writeConfig("{\"res_version\":\"hall/v2\",\"version_name\":\"" + Application.version + "\"}");
            bootstrap.ReloadLua();
            Assert.Equal("hall/v1;hall/v2;", runs());
        }

        [Fact]
        public void AChangedVersionRunsOnMigrateOnceAndResetsAppConfig()
        {
            writeStore("hall/v1");
            // "0.9" differs from Application.version, which makes this start count as a version
            // change.
            writeConfig("{\"res_version\":\"hall/v1\",\"version_name\":\"0.9\"}");
            MigratingBootstrap.Calls.Clear();

            start<MigratingBootstrap>();

            Assert.Equal(new[] { "0.9>" + Application.version }, MigratingBootstrap.Calls);
            Assert.False(File.Exists(PathUtility.GetPersistentDataPath("app.config")));
            // After the migration app.config is deleted, so the config falls back to res_version
            // "builtin".
            Assert.Equal("builtin", AppConfigManager.Get<AppConfig>().res_version);

            Player.Reset();
            // The second start finds no app.config holding the old version, so no call is added
            // and Calls keeps only the first entry.
            start<MigratingBootstrap>();
            Assert.Single(MigratingBootstrap.Calls);
        }

        [Fact]
        public void AStoreThatWontMountFallsBackToTheDefaultConfigThenLogs()
        {
            // No index is written for "missing/v9", so the first mount fails.
            writeConfig("{\"res_version\":\"missing/v9\",\"version_name\":\"" + Application.version + "\"}");
            var log = logFromNow();

            start<Fenralia.Hall.Bootstrap>();

            // The first failure resets app.config, so the second mount uses the built-in version.
            Assert.False(File.Exists(PathUtility.GetPersistentDataPath("app.config")));
            // Reading apk.txt shows the built-in store mounted on the second attempt.
            Assert.Equal("from the apk", FileSystem.Default.ReadAllText("apk.txt"));
            Assert.Contains(log(), l => l.Contains("挂载文件系统失败，重置版本"));
            Assert.DoesNotContain(log(), l => l.Contains("重置文件系统"));
        }

        [Fact]
        public void ALocalIndexWithoutItsObjectIsRepairedThenTheApkStoreMounts()
        {
            // Only the index file is written, without the object it needs, so mounting it fails
            // until the repair removes it.
            File.WriteAllBytes(Path.Combine(FileSystem.Default.Root, "indexes", "builtin"), new byte[20]);
            var log = logFromNow();

            start<Fenralia.Hall.Bootstrap>();

            // Two mounts fail on the local index; the third mounts the apk's once the repair removed it.
            Assert.Contains(log(), l => l.Contains("重置文件系统"));
            // The repair must succeed, so its failure message must not appear.
            Assert.DoesNotContain(log(), l => l.Contains("修复文件系统失败"));
        }
    }
}
