/*
 * The constructor picks a server, using res_server from AppConfig when none is given, and keeps
 * the manifest name, which is manifest.json unless given. It then starts fetch on the thread pool
 * and returns without waiting for it.
 */
using System.Threading.Tasks;
using Blaze.Logging;

namespace Blaze.LuaExtensions
{
    /// <summary>
    /// 远程调试, 从服务器获取lua文件
    /// </summary>
    public partial class LuaDebugMode
    {
        public class ManifestJson
        {
            public string[] indexes;
        }

        private byte[] mBuffer;
        private readonly string mServer;
        private readonly string mManifest;

        /// <summary>
        /// Has a private setter, so only this class can change it.
        /// </summary>
        public bool Ready { get; private set; }

        public LuaDebugMode(string server = null, string manifest = "manifest.json")
        {
            if (server == null) server = AppConfigManager.Get<AppConfig>().res_server;
            mServer = server;
            mManifest = manifest;
            Task.Run(fetch);
        }

        private static readonly Log mLog = LogManager.GetLogger(typeof(LuaDebugMode));
    }
}
