// Stand-in for UnityEngine.Application (Unity engine, not available here): the host sets the paths and the version.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Application
    {
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "fenralia", "persistent");
        public static string temporaryCachePath = Path.Combine(Path.GetTempPath(), "fenralia", "cache");
        public static string version = "1.0.0";
        public static bool isEditor;
        public static bool isPlaying = true;
        public static int targetFrameRate = -1;
    }
}
