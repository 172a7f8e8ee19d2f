using System.IO;
using UnityEngine;

namespace Blaze
{
    /// <summary>
    /// App启动配置
    /// </summary>
    public class AppConfig : IAppConfig
    {
        /// <summary>
        /// 配置文件的名称
        /// <para>
        /// 配置文件位置为persistentDataPath/app.config
        /// </para>
        /// </summary>
        public const string FileName = "app.config";

        /// <summary>
        /// Resolved once, when the type initializes. It is built from FileName, the same input
        /// AppConfigManager uses for this type's persistent path.
        /// </summary>
        private static readonly string mConfigFilePath = PathUtility.GetPersistentDataPath(FileName);

        /// <summary>
        /// 调试模式
        /// </summary>
        public bool debug_mode;

        /// <summary>
        /// 版本号
        /// </summary>
        public string version_name;

        /// <summary>
        /// 原生的版本号
        /// </summary>
        public int app_version;

        /// <summary>
        /// 修复Shader丢失的引用
        /// </summary>
        public bool fix_shader_reference;

        /// <summary>
        /// 日志输出级别
        /// </summary>
        public int log_level;

        /// <summary>
        /// 登录服地址
        /// </summary>
        public string login_server;

        /// <summary>
        /// Initializers like this one survive loading whenever the JSON omits the field, because
        /// FromJsonOverwrite only assigns fields present in the text.
        /// </summary>
        public string build_config_type = "";

        public string channel = "";

        public string entry_server = "";

        public string login = "经典";

        public bool multithreaded = true;

        /// <summary>
        /// 是否正式服
        /// </summary>
        public bool release;

        /// <summary>
        /// 资源版本号
        /// </summary>
        public string res_version;

        /// <summary>
        /// 资源服务器
        /// </summary>
        public string res_server = "";

        /// <summary>
        /// 是否跳过启动画面
        /// </summary>
        public bool skip_splashscreen;

        public string sdk = "";
        /// <summary>
        /// 设备标识符
        /// </summary>
        public string udid;

        /// <summary>
        /// 是否模拟审核模式
        /// </summary>
        public bool simulate_review;

        /// <summary>
        /// 模拟加载延迟
        /// </summary>
        public int simulate_loading_delay;

        /// <summary>
        /// 是否模拟真机运行
        /// </summary>
        public bool simulate_runtime;

        /// <summary>
        /// Stays 301 unless a loaded StreamingAssets or persistent JSON sets game_id.
        /// </summary>
        public int game_id = 301;
        public string entry_game = "";
        public int aid;
        public int dlid;
        public string footer;
        public string sid = "";
        
        /// <summary>
        /// 保存App启动配置
        /// </summary>
        public void Save()
        {
            //对象序列化为JSON
            var text = JsonUtility.ToJson(this, true);
            //写入到文件
            File.WriteAllText(mConfigFilePath, text);
        }
    }
}
