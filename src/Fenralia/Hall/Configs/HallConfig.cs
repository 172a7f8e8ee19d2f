/*
 * Holds app settings loaded once, on first access to Instance. Defaults come from a bundled text
 * asset, and then any JSON saved in the persistent data folder overwrites the fields that JSON
 * contains. Save writes every serialized field back to that file, so later loads see the saved
 * values on top of the bundled ones.
 */
using System.IO;
using Blaze;
using Blaze.Logging;
using UnityEngine;

namespace Fenralia.Hall.Configs
{
    public sealed class HallConfig
    {
        public int AID;

        public string[] BuiltInSandboxes;

        public int DLID;

        public string EntrySandbox;

        public const string FileName = "hall.config";

        public int ForceLocalSiteTime;

        public string SID;

        public string WeChatAppId;

        private static readonly string mConfigFilePath = Path.Combine(PathUtility.PersistentDataPath, FileName);

        private static readonly Log mLogger = LogManager.GetLogger(typeof(HallConfig));

        private static HallConfig mInstance;

        public static HallConfig Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = create();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// Writes compact JSON of the public instance fields. The const and static members are not
        /// serialized.
        /// </summary>
        public void Save()
        {
            var json = JsonUtility.ToJson(this, false);
            File.WriteAllText(mConfigFilePath, json);
        }

        /// <summary>
        /// FromJsonOverwrite sets only the fields present in the JSON, so a saved file that omits a
        /// field keeps the bundled value. A missing folder is created here so that a later Save can
        /// write the file.
        /// </summary>
        private static HallConfig create()
        {
            var config = new HallConfig();

            var data = Resources.Load<TextAsset>(FileName);
            if (data != null)
            {
                JsonUtility.FromJsonOverwrite(data.text, config);
            }

            var directory = Path.GetDirectoryName(mConfigFilePath);

            if (Directory.Exists(directory))
            {
                if (File.Exists(mConfigFilePath))
                {
                    var localData = File.ReadAllText(mConfigFilePath);
                    JsonUtility.FromJsonOverwrite(localData, config);

                    if (Application.isPlaying)
                    {
                        mLogger.DebugFormat("HallConfig={0}", localData);
                    }
                }
            }
            else
            {
                Directory.CreateDirectory(directory);
            }

            return config;
        }
    }
}
