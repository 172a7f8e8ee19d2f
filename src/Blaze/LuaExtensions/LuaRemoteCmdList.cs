/*
 * Builds a list of developer-console commands from a remote server and exposes it as an enumerable
 * of OptionDefinition. The constructor starts a background task that reads index.json under
 * "<server>/cmd", adds one option per listed command and recurses into each listed child folder.
 * Choosing an option downloads "<folder>/<command>.lua" on a worker thread and then runs it in the
 * main thread's Lua environment. It runs inside a table that falls back to the globals and holds
 * the arguments. Ready becomes true once the whole tree has been fetched.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Blaze.Diagnostics.Internal;
using UnityEngine;
using XLua;
using Log = Blaze.Logging.Log;

namespace Blaze.LuaExtensions
{
    /// <summary>远程脚本列表。</summary>
    public class LuaRemoteCmdList : IEnumerable<OptionDefinition>
    {
        /// <summary>远程脚本列表结构。</summary>
        public class IndexJson
        {
            /// <summary>
            /// Filled by JsonUtility, so these field names must match the keys in index.json.
            /// </summary>
            public string   category;
            public string[] children;
            public string[] commands;
        }
        private static readonly Log mLog = LogManager.GetLogger(typeof(LuaRemoteCmdList));
        private readonly string mServer;

        /// <summary>是否已准备好，如果为false则尚未下载完毕。</summary>
        public bool Ready { get; private set; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<OptionDefinition> GetEnumerator()
        {
            return mDefs.GetEnumerator();
        }

        /// <summary>
        /// Stays empty until run appends the fetched definitions, so enumerating before Ready
        /// yields no items.
        /// </summary>
        private readonly List<OptionDefinition> mDefs = new List<OptionDefinition>();

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="server">远程脚本服务器前缀地址。</param>
        public LuaRemoteCmdList(string server = null)
        {
            // A null server means the res_server value of the app's AppConfig is used.
            if (server == null) {
                server = AppConfigManager.Get<AppConfig>().res_server;
            }

            mServer = server;
            // Fetching runs on the thread pool so the constructor returns at once. A failure is
            // only logged, and Ready then stays false.
            Task.Run(run).ContinueWith(t => mLog.Error("[DevConsole]" + t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        private static async Task downloadAndExecute(string uri, string[] args)
        {
            string text;
            var request = WebRequest.Create(uri);
            using (var response = await request.GetResponseAsync()) {
                using (var reader = new StreamReader(response.GetResponseStream())) {
                    text = await reader.ReadToEndAsync();
                }
            }

            // The file name without its extension (for example "reset" from ".../reset.lua")
            // becomes the chunk name given to DoString.
            var cmd = Path.GetFileNameWithoutExtension(uri);
            // The Lua env belongs to the main thread.
            MainThreadFiber.Execute(() =>
            {
                var bootstrap = Bootstrap.Instance;
                var luaEnv = ((XLuaModule)bootstrap.LuaModule).Env;
                using (var self = luaEnv.NewTable()) {
                    using (var argv = luaEnv.NewTable()) {
                        using (var meta = luaEnv.NewTable()) {
                            // Because __index points at the globals, the script can read globals
                            // while its own top-level assignments land in self.
                            meta.Set("__index", luaEnv.Global);
                            self.SetMetaTable(meta);
                            self.Set("args", argv);
                            for (var i = 0; i < args.Length; i++) {
                                // Lua arrays start at 1, so args[0] is stored as args[1].
                                argv.Set(i + 1, args[i]);
                            }

                            mLog.Info("[DevConsole]开始执行：" + uri);
                            luaEnv.DoString(text, cmd, self);
                            mLog.Info("[DevConsole]执行完毕：" + uri);
                        }
                    }
                }
            });
        }

        private async Task<List<OptionDefinition>> fetch(string dir)
        {
            // With server S and dir "cmd/tools", the base is "S/cmd/tools" and the index is read
            // from "S/cmd/tools/index.json".
            var baseUri = new System.Uri($"{mServer}/{dir}");
            var indexUri = new System.Uri($"{baseUri}/index.json");
            string indexText;
            using (var response = await WebRequest.Create(indexUri).GetResponseAsync()) {
                using (var reader = new StreamReader(response.GetResponseStream())) {
                    indexText = reader.ReadToEnd();
                }
            }
            var index = JsonUtility.FromJson<IndexJson>(indexText);
            var defs = new List<OptionDefinition>();
            
            foreach(var cmd in index.commands) {
                defs.Add(new OptionDefinition(cmd, () =>
                {
                    // The download runs off the calling thread. Wait blocks only that pool thread,
                    // and an exception is logged rather than thrown to the caller.
                    Task.Run(() =>
                    {
                        var uri = string.Format("{0}/{1}.lua", baseUri, cmd);
                        // Commands chosen from the list are always run with an empty argument
                        // table.
                        var args = new string[] { };
                        downloadAndExecute(uri, args).Wait();
                    }).ContinueWith(t => mLog.Error("[DevConsole]" + t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                }));
            }

            // Child folders are fetched one after another, depth first, and their commands are
            // appended after this folder's own.
            foreach (var child in index.children) {
                defs.AddRange(await fetch($"{dir}/{child}"));
            }

            return defs;
        }

        private async Task run() {
            var defs = await fetch("cmd");
            mDefs.AddRange(defs);
            Ready    = true;
        }
    }
}
