/*
 * Checks that app utility calls reach Android through the recorded AndroidJavaObject calls. Each
 * test clears the shared call log, calls a utility, then checks the logged class names, method
 * names and arguments. The Blaze static AppUtility and the Fenralia.Hall singleton are both
 * expected to reach the same Java plugin class.
 */
using System.Linq;
using Blaze.Utilities;
using UnityEngine;
using Xunit;

namespace Tests.Misc
{
    public class AppUtilityTests
    {
        [Fact]
        public void OpenUrlReachesTheJavaPlugin()
        {
            // The call log is shared between tests, so it is cleared first; leftover entries would
            // otherwise satisfy or break the assertions.
            AndroidJavaObject.ClearCalls();
            AppUtility.OpenUrl("http://127.0.0.1/x");
            Fenralia.Hall.Utilities.AppUtility.Instance.SetClipboardText("copied");
            var calls = AndroidJavaObject.Calls;
            Assert.Contains(calls, c => c.ClassName == "com.blaze.unityplugin.AppUtility" && c.Method == "openUrl"
                && c.Args.SequenceEqual(new object[] { "http://127.0.0.1/x" }));
            Assert.Contains(calls, c => c.ClassName == "com.blaze.unityplugin.AppUtility" && c.Method == "setClipboardText"
                && (string)c.Args[0] == "copied");
        }

        [Fact]
        public void IsInstalledAsksOnlyIsAppInstalled()
        {
            AndroidJavaObject.ClearCalls();
            AppUtility.IsInstalled("com.x");
            // Each logged call prints as class.method(args), so this single element shows that
            // isAppInstalled was the only call.
            Assert.Equal(new[] { "com.blaze.unityplugin.AppUtility.isAppInstalled(com.x)" },
                AndroidJavaObject.Calls.Select(c => c.ToString()));
        }

        [Fact]
        public void IsAutoRotationOnReachesTheSettingThroughTheActivity()
        {
            AndroidJavaObject.ClearCalls();
            Assert.False(AppUtility.IsAutoRotationOn());
            var calls = AndroidJavaObject.Calls;
            // The setting is read in three steps: the current activity, its content resolver, then
            // getInt on that resolver.
            Assert.Equal(new[] { "currentActivity", "getContentResolver", "getInt" }, calls.Select(c => c.Method));
            Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity", calls[1].ClassName);
            Assert.Equal(new object[] { "accelerometer_rotation" }, calls[2].Args.Skip(1));
            // The first getInt argument is the resolver object and the second is the setting name.
            Assert.NotNull(calls[2].Args[0]);
        }
    }
}
