using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds content-store fixtures from the formats in notes/fs.md §4 (PKG v1/v2, index objects,
/// indexes/&lt;name&gt; files, base.apk), and holds the process-wide paths every store test shares.
/// StreamingAssets reads Application.dataPath once, and AppConfig/HallConfig take their file paths
/// once, so the module initializer points them at one temp folder before any test runs.
/// Use <c>using (StoreFixture.Enter())</c> for an empty persistent folder and a fresh FileSystem.Default.
/// Other test areas add base.apk entries with a static method <c>[StoreFixture.Apk] static void
/// X(IDictionary&lt;string, byte[]&gt; entries)</c> (keys are zip paths, e.g. "assets/x.bytes").
/// </summary>
public static partial class StoreFixture
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ApkAttribute : Attribute
    {
    }

    /// <summary>Process-wide temp folder holding base.apk, persistent/, cache/ and resources/.</summary>
    public static readonly string Dir = Path.Combine(Path.GetTempPath(), "fenralia-tests-" + Guid.NewGuid().ToString("N"));
    public static readonly string Persistent = Path.Combine(Dir, "persistent");
    public static readonly string ApkPath = Path.Combine(Dir, "base.apk");

    /// <summary>The app.config defaults inside base.apk.</summary>
    public const string ApkAppConfig = "{\"res_version\":\"builtin\",\"res_server\":\"http://127.0.0.1:9/\",\"debug_mode\":true,\"game_id\":7,\"version_name\":\"1.0.0\"}";

    /// <summary>Files of the index "builtin" stored under assets/bfs in base.apk.</summary>
    public static readonly Dictionary<string, byte[]> ApkFiles = new Dictionary<string, byte[]>
    {
        { "apk.txt", Encoding.UTF8.GetBytes("from the apk") },
        { "shared.txt", Encoding.UTF8.GetBytes("apk layer") },
    };

    [ModuleInitializer]
    internal static void Initialize()
    {
        Directory.CreateDirectory(Persistent);
        var entries = new Dictionary<string, byte[]> { { "assets/app.config", Encoding.UTF8.GetBytes(ApkAppConfig) } };
        foreach (var it in BuildStore("builtin", ApkFiles))
        {
            entries["assets/bfs/" + it.Key] = it.Value;
        }
        foreach (var method in typeof(StoreFixture).Assembly.GetTypes()
                     .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                     .Where(m => m.GetCustomAttribute<ApkAttribute>() != null))
        {
            method.Invoke(null, new object[] { entries });
        }
        WriteZip(ApkPath, entries);
        Application.dataPath = ApkPath;
        Application.persistentDataPath = Persistent;
        Application.temporaryCachePath = Path.Combine(Dir, "cache");
        RuntimeHelpers.RunClassConstructor(typeof(Blaze.StreamingAssets).TypeHandle);
        RuntimeHelpers.RunClassConstructor(typeof(Blaze.AppConfig).TypeHandle);
        RuntimeHelpers.RunClassConstructor(typeof(Fenralia.Hall.Configs.HallConfig).TypeHandle);
        RuntimeHelpers.RunClassConstructor(typeof(Blaze.FileSystems.FileSystem).TypeHandle);
        AppDomain.CurrentDomain.ProcessExit += (s, e) =>
        {
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        };
    }

    /// <summary>
    /// Empties the persistent folder, drops FileSystem.Default and the config cache; Dispose
    /// unmounts everything and drops them again.
    /// </summary>
    public static IDisposable Enter()
    {
        reset();
        return new Scope();
    }

    private sealed class Scope : IDisposable
    {
        public void Dispose()
        {
            reset();
        }
    }

    private static void reset()
    {
        Blaze.FileSystems.FileSystem.Default.UnmountAll();
        Blaze.FileSystems.FileSystem.Default = null;
        Blaze.AppConfigManager.ResetCache();
        Application.persistentDataPath = Persistent;
        if (Directory.Exists(Persistent))
        {
            Directory.Delete(Persistent, true);
        }
        Directory.CreateDirectory(Persistent);
    }

    public static byte[] Sha1(byte[] data)
    {
        return SHA1.HashData(data);
    }

    /// <summary>"ab/" followed by 38 lowercase hex digits.</summary>
    public static string HashedPath(byte[] sha1)
    {
        var hex = Convert.ToHexString(sha1).ToLowerInvariant();
        return hex.Substring(0, 2) + "/" + hex.Substring(2);
    }

    public static ulong PathHash(string path)
    {
        return XxHash64.HashToUInt64(Encoding.UTF8.GetBytes(path));
    }

    public static byte[] Pkg(IDictionary<string, byte[]> files, int version = 2, bool deflate = true)
    {
        return Pkg(files.Select(it => (PathHash(it.Key), it.Value)), version, deflate);
    }

    /// <summary>
    /// Header "PKG", version, HashTablePos, HashTableCount, BlockTablePos, BlockTableCount; the
    /// blocks from byte 20; then the block table (Position, Size[, Flags]) and the hash table.
    /// Blocks are raw DEFLATE (flag 1) when deflate is set and version &gt; 1.
    /// </summary>
    public static byte[] Pkg(IEnumerable<(ulong hash, byte[] data)> blocks, int version = 2, bool deflate = true)
    {
        var list = blocks.ToList();
        var compress = deflate && version > 1;
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(new byte[20]);
        var rows = new List<(int position, int size)>();
        foreach (var (hash, data) in list)
        {
            rows.Add(((int)ms.Position, data.Length));
            w.Write(compress ? Deflate(data) : data);
        }
        var blockTable = (int)ms.Position;
        foreach (var (position, size) in rows)
        {
            w.Write(position);
            w.Write(size);
            if (version > 1)
            {
                w.Write((byte)(compress ? 1 : 0));
            }
        }
        var hashTable = (int)ms.Position;
        for (var i = 0; i < list.Count; i++)
        {
            w.Write(list[i].hash);
            w.Write(i);
        }
        ms.Position = 0;
        w.Write(Encoding.ASCII.GetBytes("PKG"));
        w.Write((byte)version);
        w.Write(hashTable);
        w.Write(list.Count);
        w.Write(blockTable);
        w.Write(rows.Count);
        return ms.ToArray();
    }

    public static byte[] Deflate(byte[] data)
    {
        var ms = new MemoryStream();
        using (var d = new DeflateStream(ms, CompressionLevel.Optimal, true))
        {
            d.Write(data, 0, data.Length);
        }
        return ms.ToArray();
    }

    /// <summary>An index object: one 25-byte block per path (type 0 Plain or 1 Pkg, SHA-1, uint32 size).</summary>
    public static byte[] Index(IEnumerable<(string path, byte type, byte[] content)> entries, int version = 2)
    {
        return Pkg(entries.Select(e =>
        {
            var row = new MemoryStream();
            var w = new BinaryWriter(row);
            w.Write(e.type);
            w.Write(Sha1(e.content));
            w.Write((uint)e.content.Length);
            return (PathHash(e.path), row.ToArray());
        }), version, false);
    }

    /// <summary>
    /// The files of a store holding one index: "objects/xx/…" for each plain file, each package
    /// (a PKG v2 of its inner files, deflated) and the index object, plus "indexes/&lt;indexName&gt;"
    /// with the index object's 20-byte SHA-1. Keys are relative to the store root.
    /// </summary>
    public static Dictionary<string, byte[]> BuildStore(string indexName, IDictionary<string, byte[]> files,
        IDictionary<string, IDictionary<string, byte[]>> packages = null)
    {
        var result = new Dictionary<string, byte[]>();
        var entries = new List<(string, byte, byte[])>();
        foreach (var it in files)
        {
            entries.Add((it.Key, (byte)0, it.Value));
        }
        foreach (var it in packages ?? new Dictionary<string, IDictionary<string, byte[]>>())
        {
            entries.Add((it.Key, (byte)1, Pkg(it.Value)));
        }
        foreach (var (_, _, content) in entries)
        {
            result["objects/" + HashedPath(Sha1(content))] = content;
        }
        var index = Index(entries);
        result["objects/" + HashedPath(Sha1(index))] = index;
        result["indexes/" + indexName] = Sha1(index);
        return result;
    }

    /// <summary>Writes BuildStore's files under root (e.g. FileSystem.Default.Root); returns the index hash.</summary>
    public static byte[] WriteStore(string root, string indexName, IDictionary<string, byte[]> files,
        IDictionary<string, IDictionary<string, byte[]>> packages = null)
    {
        var store = BuildStore(indexName, files, packages);
        foreach (var it in store)
        {
            var path = Path.Combine(root, it.Key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, it.Value);
        }
        return store["indexes/" + indexName];
    }

    public static Dictionary<string, byte[]> Text(params string[] pathThenText)
    {
        var result = new Dictionary<string, byte[]>();
        for (var i = 0; i + 1 < pathThenText.Length; i += 2)
        {
            result[pathThenText[i]] = Encoding.UTF8.GetBytes(pathThenText[i + 1]);
        }
        return result;
    }

    public static void WriteZip(string path, IDictionary<string, byte[]> entries)
    {
        using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            foreach (var it in entries)
            {
                using (var s = zip.CreateEntry(it.Key).Open())
                {
                    s.Write(it.Value, 0, it.Value.Length);
                }
            }
        }
    }
}
