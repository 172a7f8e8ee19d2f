/*
 * Checks the layered configuration readers against the shared temp folder prepared by
 * StoreFixture. It covers AppConfig defaults from base.apk under a persistent JSON overlay and
 * HallConfig from a resources file under a persistent file. It also covers asset lookup inside the
 * apk, the xxHash64 and encoding helpers, and path formatting. Tests that touch the persistent
 * folder run inside StoreFixture.Enter, so they start with that folder empty and the config cache
 * dropped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Blaze;
using Blaze.Utilities;
using Fenralia.Hall.Configs;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void AppConfigLayersApkDefaultsAndThePersistentOverlay()
    {
        using (StoreFixture.Enter())
        {
            var overlay = PathUtility.GetPersistentDataPath(AppConfig.FileName);
            var config = AppConfigManager.Get<AppConfig>();
            // With no overlay, values come from the apk's app.config; login is not in that file,
            // so its value is the class's own default.
            Assert.Equal("builtin", config.res_version);
            Assert.Equal(7, config.game_id);
            Assert.Equal("经典", config.login);
            // LoadFromPersistent reads the overlay alone and gives null while that file is
            // missing.
            Assert.Null(AppConfigManager.LoadFromPersistent<AppConfig>());

            File.WriteAllText(overlay, "{\"res_version\":\"v2\",\"multithreaded\":false}");
            // Get caches its result, so the new overlay is ignored until ResetCache.
            Assert.Same(config, AppConfigManager.Get<AppConfig>());
            AppConfigManager.ResetCache();
            config = AppConfigManager.Get<AppConfig>();
            Assert.Equal("v2", config.res_version);
            Assert.False(config.multithreaded);
            // game_id and debug_mode are absent from the overlay, so they still come from the apk.
            Assert.Equal(7, config.game_id);
            Assert.True(config.debug_mode);
            // Read alone, the overlay has no game_id, so the class default 301 shows instead of
            // the apk's 7.
            Assert.Equal(301, AppConfigManager.LoadFromPersistent<AppConfig>().game_id);

            config.sid = "s1";
            config.Save();
            // Save writes the overlay as indented JSON.
            Assert.Contains("\n    \"sid\": \"s1\"", File.ReadAllText(overlay));
            Assert.Equal("s1", AppConfigManager.LoadFromPersistent<AppConfig>().sid);

            AppConfigManager.Reset<AppConfig>();
            // Reset deletes the overlay, and the next Get falls back to the apk values.
            Assert.False(File.Exists(overlay));
            Assert.Equal("builtin", AppConfigManager.Get<AppConfig>().res_version);

            // A truncated overlay is ignored and deleted rather than failing the load.
            File.WriteAllText(overlay, "{\"res_version\":");
            AppConfigManager.ResetCache();
            Assert.Equal("builtin", AppConfigManager.Get<AppConfig>().res_version);
            Assert.False(File.Exists(overlay));
        }
    }

    [Fact]
    public void HallConfigLayersResourcesAndPersistentAndSaves()
    {
        // HallConfig.Instance is a cached singleton; clearing this private field makes the next
        // access reload from disk.
        var instance = typeof(HallConfig).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static);
        // The resources folder sits outside persistent, so the cleanup done by Enter does not
        // remove it.
        var resources = Path.Combine(StoreFixture.Dir, "resources");
        Directory.CreateDirectory(resources);
        File.WriteAllText(Path.Combine(resources, "hall.config.txt"),
            "{\"AID\":5,\"SID\":\"res\",\"BuiltInSandboxes\":[\"a\",\"b\"]}");
        var folder = UnityEngine.Resources.Folder;
        using (StoreFixture.Enter())
        {
            try
            {
                UnityEngine.Resources.Folder = resources;
                instance.SetValue(null, null);
                var path = Path.Combine(PathUtility.PersistentDataPath, HallConfig.FileName);
                File.WriteAllText(path, "{\"SID\":\"local\",\"DLID\":3}");

                var config = HallConfig.Instance;
                Assert.Equal(5, config.AID);
                // AID and BuiltInSandboxes come from resources, while DLID and SID come from the
                // persistent file, which wins where both set a value.
                Assert.Equal(3, config.DLID);
                Assert.Equal("local", config.SID);
                Assert.Equal(new[] { "a", "b" }, config.BuiltInSandboxes);

                config.EntrySandbox = "hall";
                config.Save();
                instance.SetValue(null, null);
                Assert.Equal("hall", HallConfig.Instance.EntrySandbox);
                // Save writes the merged values to the persistent file, including AID, which came
                // only from resources.
                Assert.Contains("\"AID\":5", File.ReadAllText(path));
            }
            finally
            {
                // Restoring the folder and clearing the singleton keeps this config from leaking
                // into other tests.
                UnityEngine.Resources.Folder = folder;
                instance.SetValue(null, null);
            }
        }
    }

    [Fact]
    public void StreamingAssetsReadsAssetsFromBaseApk()
    {
        Assert.True(StreamingAssets.Exists("app.config"));
        Assert.Equal(StoreFixture.ApkAppConfig, Encoding.UTF8.GetString(StreamingAssets.Load("app.config")));
        // Names are relative to the apk's assets folder.
        Assert.False(StreamingAssets.Exists("assets/app.config"));
        Assert.Null(StreamingAssets.Load("none"));
    }

    [Fact]
    public void XXHash64HashesUtf8WithSeedZero()
    {
        // The xxHash64 of empty input with seed zero.
        Assert.Equal(0xEF46DB3751D8E999UL, XXHash64.Hash(""));
        Assert.Equal(System.IO.Hashing.XxHash64.HashToUInt64(Encoding.UTF8.GetBytes("脚本/main.lua")), XXHash64.Hash("脚本/main.lua"));
    }

    [Fact]
    public void EncodingsRoundTrip()
    {
        var bytes = EncodingExtension.GB2312.GetBytes("中文");
        Assert.Equal(new byte[] { 0xD6, 0xD0, 0xCE, 0xC4 }, bytes);
        Assert.Equal("中文", EncodingExtension.GB2312.GetString(bytes));
        // UTF8NoBom writes no byte-order mark.
        Assert.Empty(EncodingExtension.UTF8NoBom.GetPreamble());
        Assert.Equal("中文", EncodingExtension.UTF8.GetString(EncodingExtension.UTF8NoBom.GetBytes("中文")));
    }

    [Fact]
    public void PathsUseForwardSlashesUnderPersistentData()
    {
        using (StoreFixture.Enter())
        {
            Assert.Equal("a/b/c", PathUtility.FormatSeperator("a\\b/c"));
            Assert.Equal(StoreFixture.Persistent + "/bfs", PathUtility.GetPersistentDataPath("bfs"));
            // The default file system's root is the bfs folder under persistent data.
            Assert.Equal(PathUtility.GetPersistentDataPath("bfs"), Blaze.FileSystems.FileSystem.Default.Root);
            var dir = Path.Combine(StoreFixture.Persistent, "x", "y");
            FileUtility.EnsureDirectory(dir);
            // A second call on an existing directory does not throw.
            FileUtility.EnsureDirectory(dir);
            Assert.True(Directory.Exists(dir));
        }
    }
}
