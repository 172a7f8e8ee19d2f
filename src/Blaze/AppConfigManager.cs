/*
 * Loads and caches one config object per type. Get builds a config in three layers: the defaults
 * from the StreamingAssets file, or a new instance if that file is absent; then the persisted
 * file, if present, overwrites fields; then the result is cached until Reset or ResetCache. Every
 * config type must expose a public static FileName field, which getConfigName reads by reflection
 * to name both files. A persisted file that fails to parse is deleted and the defaults stay.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using Blaze;

namespace Blaze
{
    /// <summary>
    /// App启动配置管理器
    /// </summary>
    public static class AppConfigManager
    {
        /// <summary>
        /// Callers of Get share the same instance, so in-memory changes to it last until Reset or
        /// ResetCache removes the entry.
        /// </summary>
        static readonly Dictionary<Type, IAppConfig> mCache = new Dictionary<Type, IAppConfig>();

        /// <summary>
        /// 获取App启动配置
        /// </summary>
        public static T Get<T>() where T : IAppConfig, new()
        {
            return (T)Get(typeof(T));
        }

        /// <summary>
        /// 获取App启动配置
        /// </summary>
        public static IAppConfig Get(Type type)
        {
            IAppConfig config;
            if (mCache.TryGetValue(type, out config))
            {
                return config;
            }
            //获取对应的默认配置
            config = LoadFromStreamingAssets(type);
            // Reached when StreamingAssets has no file for this type; Activator needs a public
            // parameterless constructor.
            if (config == null)
            {
                //构造空的配置
                config = (IAppConfig)Activator.CreateInstance(type);
            }
            //获取持久化的配置
            string path = PathUtility.GetPersistentDataPath(getConfigName(type));
            if (File.Exists(path))
            {
                string text = File.ReadAllText(path);
                // FromJsonOverwrite sets only the fields present in the JSON, so persisted keys
                // win and absent keys keep their defaults.
                try
                {
                    //进行覆盖
                    JsonUtility.FromJsonOverwrite(text, config);
                }
                catch (Exception ex)
                {
                    //解析失败表示损坏了，清理掉
                    Debug.LogError($"[AppConfigManager]{type}解析失败 exception={ex.Message} content={text} ");
                    try
                    {
                        File.Delete(path);
                    }
                    catch (Exception ex2)
                    {
                        Debug.LogError($"[AppConfigManager]{type}清理失败 exception={ex2.Message} path={path}");
                    }
                }
            }
            // The instance is cached even after a parse failure, so later calls neither reread nor
            // retry the file.
            mCache[type] = config;
            return config;
        }

        public static T LoadFromPersistent<T>() where T : IAppConfig, new()
        {
            var name = getConfigName(typeof(T));
            var path = PathUtility.GetPersistentDataPath(name);
            // Returns default(T), which is null for class configs, so callers can read null as "no
            // persisted file"; unlike Get, a parse failure here throws.
            if (!File.Exists(path))
            {
                return default(T);
            }
            var config = new T();
            var text = File.ReadAllText(path);
            JsonUtility.FromJsonOverwrite(text, config);
            return config;
        }

        public static IAppConfig LoadFromPersistent(Type configType)
        {
            var name = getConfigName(configType);
            var path = PathUtility.GetPersistentDataPath(name);
            if (!File.Exists(path))
            {
                return null;
            }
            var config = Activator.CreateInstance(configType);
            var text = File.ReadAllText(path);
            JsonUtility.FromJsonOverwrite(text, config);
            return (IAppConfig)config;
        }

        public static T LoadFromStreamingAssets<T>() where T : IAppConfig, new()
        {
            string configName = getConfigName(typeof(T));
            // Absent file gives default(T); bytes are decoded as UTF-8 before parsing.
            if (!StreamingAssets.Exists(configName))
            {
                return default(T);
            }
            T config = new T();
            byte[] content = StreamingAssets.Load(configName);
            string text = Encoding.UTF8.GetString(content);
            JsonUtility.FromJsonOverwrite(text, config);
            return config;
        }

        public static IAppConfig LoadFromStreamingAssets(Type configType)
        {
            string configName = getConfigName(configType);
            if (!StreamingAssets.Exists(configName))
            {
                return null;
            }
            var config = Activator.CreateInstance(configType);
            byte[] content = StreamingAssets.Load(configName);
            string text = Encoding.UTF8.GetString(content);
            JsonUtility.FromJsonOverwrite(text, config);
            return (IAppConfig)config;
        }

        public static void Reset<T>() where T : IAppConfig
        {
            Reset(typeof(T));
        }

        /// <summary>
        /// Removes the cached instance and deletes the persisted file, so the next Get rebuilds
        /// from the StreamingAssets defaults alone.
        /// </summary>
        public static void Reset(Type type)
        {
            mCache.Remove(type);
            string path = PathUtility.GetPersistentDataPath(getConfigName(type));
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void ResetCache()
        {
            mCache.Clear();
        }

        static string getConfigName(Type configType) {
            // Throws NullReferenceException when the type has no public static FileName field; a
            // const field works, since GetValue(null) reads its value.
            return (string) configType.GetField("FileName", BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }
    }

}
