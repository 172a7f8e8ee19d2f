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
            AndroidJavaObject.ClearCalls();
            AppUtility.OpenUrl("http://127.0.0.1/x");
            Fenralia.Hall.Utilities.AppUtility.Instance.SetClipboardText("copied");
            var calls = AndroidJavaObject.Calls;
            Assert.Contains(calls, c => c.ClassName == "com.blaze.unityplugin.AppUtility" && c.Method == "openUrl"
                && c.Args.SequenceEqual(new object[] { "http://127.0.0.1/x" }));
            Assert.Contains(calls, c => c.ClassName == "com.blaze.unityplugin.AppUtility" && c.Method == "setClipboardText"
                && (string)c.Args[0] == "copied");
        }
    }
}
