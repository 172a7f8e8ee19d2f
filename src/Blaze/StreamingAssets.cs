/*
 * Indexes the files under assets/ inside the running APK so they can be checked and read as bytes
 * by relative path. The static constructor opens the APK as a zip on first use of Load or Exists
 * and fills a name-to-entry map. Every later lookup and extraction shares that map and the open
 * ZipFile under one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Blaze.Logging;
using Ionic.Zip;
using UnityEngine;
using StreamingAssets = Blaze.StreamingAssets;

namespace Blaze
{
    /// <summary>
    /// Android在apk中存取StreamingAssets
    /// </summary>
    public static class StreamingAssets
    {
        static StreamingAssets()
        {
            mLog = LogManager.GetLogger(typeof(StreamingAssets));
            init();
        }

        public static byte[] Load(string path)
        {
            return load(path);
        }

        public static bool Exists(string path)
        {
            return exists(path);
        }

        private static void init()
        {
            var apkPath = Application.dataPath;
            // When dataPath names another file, its last segment is replaced with base.apk, so
            // /x/y/other.apk becomes /x/y/base.apk. With no usable slash the index stays empty, so
            // Exists returns false and Load returns null.
            if (!apkPath.Contains("base.apk"))
            {
                var index = apkPath.LastIndexOf('/');
                if (index <= 0)
                {
                    mLog.Error($"[StreamingAssets]dataPath异常：{apkPath}");
                    return;
                }

                apkPath = apkPath.Substring(0, index) + "/base.apk";
            }

            var time = DateTime.Now;
            lock (mLock)
            {
                mZipFile = new ZipFile(apkPath);
                foreach (var it in mZipFile.Entries)
                {
                    if (it.FileName.StartsWith(mPrefix))
                    {
                        // Keys drop the prefix, so assets/a/b.bytes is stored as a/b.bytes.
                        // Dictionary.Add throws on a repeated name.
                        mEntries.Add(it.FileName.Substring(mPrefix.Length), it);
                    }
                }
            }

            // An empty index logs every entry name in the archive to show what it holds.
            if (mEntries.Count == 0)
            {
                mLog.Error($"[StreamingAssets]加载文件索引异常，列出目录：{apkPath}");
                foreach (var it in mZipFile.Entries)
                {
                    mLog.Info($"[StreamingAssets]{it.FileName}");
                }
            }
            else
            {
                mLog.Info($"[StreamingAssets]共加载{mEntries.Count}个文件索引 耗时{(DateTime.Now - time).TotalMilliseconds}ms");
            }
        }

        private static bool exists(string path)
        {
            lock (mLock)
            {
                return mEntries.ContainsKey(path);
            }
        }

        private static byte[] load(string path)
        {
            // The lock also serialises extraction, because every entry reads from the one shared
            // ZipFile.
            lock (mLock)
            {
                ZipEntry entry;
                if (!mEntries.TryGetValue(path, out entry))
                {
                    return null;
                }

                // The stream is pre-sized to the entry's uncompressed length, and ToArray returns
                // an exact-size copy.
                var memoryStream = new MemoryStream((int)entry.UncompressedSize);
                entry.Extract(memoryStream);
                return memoryStream.ToArray();
            }
        }

        private const string mPrefix = "assets/";
        private static ZipFile mZipFile;
        private static readonly Dictionary<string, ZipEntry> mEntries = new Dictionary<string, ZipEntry>();
        private static readonly object mLock = new object();
        private static readonly Log mLog;
    }
}
