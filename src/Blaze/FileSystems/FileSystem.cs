/*
 * Stores files by content: each object lives under Root/objects at a path built from its SHA-1,
 * and each named index under Root/indexes holds only the 20-byte hash of an IndexFile object,
 * which maps 64-bit path hashes to object hashes. Mounting an index builds an IndexLayer. Open and
 * Exists hash the requested path with XXHash64 and search the layers from the most recently
 * mounted back, so later mounts shadow earlier ones. Reads fall back to StreamingAssets under the
 * bfs prefix when a file is missing under Root. PruneJob and RepairJob run on the thread pool to
 * delete unreferenced objects or corrupt ones.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Blaze.Compression;
using Blaze.Logging;
using Blaze.Utilities;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Collections.Concurrent;

namespace Blaze.FileSystems
{
    public class FileSystem
    {
        /// <summary>
        /// Created lazily on first read with the default root, unless the setter assigned an
        /// instance first; the setter can replace it at any time.
        /// </summary>
        public static FileSystem Default
        {
            get
            {
                if (mDefault == null)
                {
                    mDefault = new FileSystem();
                }
                return mDefault;
            }
            set
            {
                mDefault = value;
            }
        }
        public string Root { get; }
        public int HttpReadTimeOut { get; set; }
        public const string Prefix = "bfs";
        private const string mCategoryIndexes = "indexes";
        private const string mCategoryObjects = "objects";
        private static FileSystem mDefault = null;
        /// <summary>
        /// Layers in mount order; every lookup walks this list from the end, so the newest layer
        /// wins.
        /// </summary>
        private readonly List<IndexLayer> mMountedLayers = new List<IndexLayer>();
        /// <summary>
        /// Holds the same layers keyed by index name, so Mount can skip names already mounted and
        /// Unmount can find a layer.
        /// </summary>
        private readonly Dictionary<string, IndexLayer> mMountedMap = new Dictionary<string, IndexLayer>();
        /// <summary>
        /// A single SHA1 instance is shared by addObject and CheckObject, which may run on job
        /// threads, so every use is wrapped in lock(mSha1).
        /// </summary>
        private readonly SHA1 mSha1 = SHA1.Create();
        /// <summary>
        /// Holds one worker per relative path, created on first request and then reused; see
        /// GetWorker.
        /// </summary>
        private readonly ConcurrentDictionary<string, Worker> mWorkers = new ConcurrentDictionary<string, Worker>();
        private static readonly Log mLog = LogManager.GetLogger(typeof(FileSystem));
        private static readonly string mTempPath = Application.temporaryCachePath;


        /// <summary>
        /// A background operation that runs once on the thread pool; callers poll IsDone, Progress
        /// and Error instead of awaiting it.
        /// </summary>
        public abstract class Job
        {
            public string Error { get; private set; }
            public bool IsDone { get; private set; }
            /// <summary>
            /// Subclasses move it from 0 to 1; a failed job leaves it where it stopped, so check
            /// Error once IsDone is true.
            /// </summary>
            public float Progress { get; protected set; }
            public string StackTrace { get; private set; }
            protected FileSystem FileSystem { get; }
            private bool mIsStarted;
            protected Job(FileSystem fs)
            {
                FileSystem = fs;
            }
            /// <summary>
            /// A second call throws, so each job runs at most once.
            /// </summary>
            public void Start()
            {
                if (mIsStarted)
                {
                    throw new InvalidOperationException("started");
                }
                mIsStarted = true;
                // The task is not kept, so failures surface only through Error and StackTrace.
                Task.Run((Func<Task>)run);
            }
            protected abstract Task OnExecute();
            /// <summary>
            /// Any exception from OnExecute is caught and stored, and IsDone is set in finally so
            /// pollers stop even after a failure.
            /// </summary>
            private async Task run()
            {
                try
                {
                    await OnExecute();
                }
                catch (Exception e)
                {
                    Error = e.Message;
                    StackTrace = e.StackTrace;
                }
                finally
                {
                    IsDone = true;
                }
            }
        }

        /// <summary>
        /// Deletes all but the newest mPreserve index files in each indexes subdirectory, then
        /// deletes every object that no remaining index reaches.
        /// </summary>
        public class PruneJob : Job
        {
            private readonly int mPreserve;
            internal PruneJob(FileSystem fs, int preserve) : base(fs)
            {
                mPreserve = preserve;
            }
            protected override async Task OnExecute()
            {
                mLog.Info(string.Format("[FileSystem]开始清理文件系统，保留版本数={0}", mPreserve));
                var root = FileSystem.Root + "/" + mCategoryIndexes;
                // Index files are grouped by directory relative to the indexes root. For example,
                // ".../indexes/android/v3" and ".../indexes/android/v4" share the key "android";
                // files directly in indexes/ share the empty key.
                foreach (
                    var g in
                        Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                            .GroupBy(file =>
                            {
                                var s = PathUtility.FormatSeperator(file);
                                var i = s.LastIndexOf('/');
                                return i > root.Length ? s.Substring(root.Length + 1, i - root.Length - 1) : string.Empty;
                            }).Select(g => g))
                {
                    // Within a group, files are sorted newest first by last write time and the
                    // first mPreserve are skipped. With preserve 1, an older v3 and a newer v4,
                    // only v3 is deleted. A preserve of 0 deletes every index in the group.
                    foreach (
                        var fileInfo in
                            g.Select(path => new { path, fileInfo = new FileInfo(path) })
                                .OrderByDescending(a => a.fileInfo.LastWriteTime)
                                .Select(a => a.fileInfo)
                                .Skip(mPreserve))
                    {
                        mLog.Info("[FileSystem]删除低版本索引：" +
                                  fileInfo.FullName.Substring(root.Length + 1));
                        fileInfo.Delete();
                    }
                }
                Progress = 0.2f;

                // The directory is listed again so that only surviving index files mark objects as
                // live.
                var index = Directory.GetFiles(root, "*", SearchOption.AllDirectories).ToArray();
                var validPaths = new HashSet<string>();
                foreach (var path in index)
                {
                    try
                    {
                        // An index file's bytes are the SHA-1 of its IndexFile object. That object
                        // and every entry it lists are live; a bundle entry adds only the bundle
                        // object itself.
                        var hashPath = IndexFile.GetHashedPath(File.ReadAllBytes(path));
                        var indexFile = IndexFile.Read(FileSystem.Root + "/" + mCategoryObjects + "/" + hashPath);
                        validPaths.Add(hashPath);
                        foreach (var entry in indexFile)
                        {
                            validPaths.Add(entry.HashedPath);
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // IndexFile.Read opens the object with FileMode.Open, so an index whose
                        // object is gone lands here and marks nothing live.
                        continue;
                    }
                    catch (Exception e)
                    {
                        // Other load failures are logged and skipped the same way, so that index's
                        // objects count as unreferenced.
                        mLog.Error($"[FileSystem]加载索引文件失败：{path} e={e}");
                        continue;
                    }
                }
                Progress = 0.5f;
                root = FileSystem.Root + "/" + mCategoryObjects;
                var objects = Directory.GetFiles(root, "*", SearchOption.AllDirectories).ToArray();
                var remain = new HashSet<string>();
                foreach (var path in objects)
                {
                    // Separators are normalized to '/' so the path matches the "xx/..." form that
                    // GetHashedPath produces.
                    string relativePath = PathUtility.FormatSeperator(path.Substring(root.Length + 1));
                    if (!validPaths.Contains(relativePath))
                    {
                        remain.Add(path);
                    }
                    mLog.Verbose("[FileSystem]待清理：" + path);
                }

                mLog.Info(string.Format("[FileSystem]共{0}个文件待清理", remain.Count));
                int total = remain.Count;
                int done = 0;
                foreach (var path in remain)
                {
                    // When total is 0 the loop body never runs, so the division never sees zero.
                    // With 4 files, progress steps through 0.5, 0.625, 0.75 and 0.875, then
                    // reaches 1.
                    Progress = 0.5f + 0.5f * ((float)done / (float)total);
                    File.Delete(path);
                    done++;
                }
                mLog.Info("[FileSystem]文件系统清理完成");
                Progress = 1;
            }
        }

        /// <summary>
        /// Rehashes every object referenced by the index files and deletes those that fail, and
        /// deletes index files whose IndexFile object cannot be read.
        /// </summary>
        public class RepairJob : Job
        {
            public RepairJob(FileSystem fs) : base(fs)
            {
            }
            protected override async Task OnExecute()
            {
                mLog.Info("[FileSystem]开始校验文件系统");
                var index = Directory.GetFiles(FileSystem.Root + "/" + mCategoryIndexes, "*", SearchOption.AllDirectories).ToArray();
                var validPath = new HashSet<string>();
                for (int i = 0; i < index.Length; i++)
                {
                    // Progress covers only this loop, advancing one step per index file.
                    Progress = (float)i / index.Length;
                    var path = index[i];
                    try
                    {
                        var hashPath = IndexFile.GetHashedPath(File.ReadAllBytes(path));
                        var indexFile = IndexFile.Read(FileSystem.Root + "/" + mCategoryObjects + "/" + hashPath);
                        validPath.Add(hashPath);
                        foreach (var entry in indexFile)
                        {
                            // An object shared by several indexes is hashed only once, because
                            // validPath records what has already been checked.
                            if (!validPath.Contains(entry.HashedPath))
                            {
                                validPath.Add(entry.HashedPath);
                                // With removeBroken true, an object whose content does not match
                                // its hash is deleted; objects found only in StreamingAssets are
                                // not rehashed. The result is ignored, so the index file is kept.
                                FileSystem.Check(entry, true);
                            }
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // 清理异常项
                        File.Delete(path);
                        continue;
                    }
                    catch (Exception)
                    {
                        // Any other failure, such as an unreadable IndexFile object, also deletes
                        // the index file; that object itself is left in place.
                        File.Delete(path);
                        continue;
                    }
                }
                mLog.Info("[FileSystem]文件系统校验完成");
                Progress = 1;
            }
        }

        /// <summary>
        /// A null root becomes the persistent data path for the bfs prefix. Both category
        /// directories are created up front so that later listings and writes find them.
        /// </summary>
        public FileSystem(string root = null)
        {
            if (root == null)
            {
                root = PathUtility.GetPersistentDataPath(Prefix);
            }
            Root = root;
            ensureDirectory(mCategoryObjects);
            ensureDirectory(mCategoryIndexes);
        }

        public bool Check(IndexEntry entry, bool removeBroken = false)
        {
            return CheckObject(entry.Hash, removeBroken);
        }

        /// <summary>
        /// An object found under Root counts as valid by existence alone, unless removeBroken is
        /// set. In that case its bytes are rehashed, and on a mismatch the file is deleted and
        /// false is returned. An object missing under Root is looked up in StreamingAssets without
        /// verification.
        /// </summary>
        public bool CheckObject(byte[] hash, bool removeBroken = false)
        {
            var hashPath = IndexFile.GetHashedPath(hash);
            var fileName = Root + "/" + mCategoryObjects + "/" + hashPath;
            if (File.Exists(fileName))
            {
                if (removeBroken)
                {
                    var data = File.ReadAllBytes(fileName);
                    var hexHash = hash;
                    byte[] expectedHash = null;
                    lock (mSha1)
                    {
                        expectedHash = mSha1.ComputeHash(data);
                    }
                    if (!BinaryUtility.AreEqual(hexHash, expectedHash))
                    {
                        var hexHashStr = BitConverter.ToString(hexHash).Replace("-", string.Empty);
                        var expectedHashStr = BitConverter.ToString(expectedHash).Replace("-", string.Empty);
                        mLog.Warn(string.Format(
                            "[FileSystem]移除已损坏的文件：{0} expected={1} actual={2}",
                            hashPath, hexHashStr, expectedHashStr));
                        File.Delete(fileName);
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return StreamingAssets.Exists(FileSystem.Prefix + "/" + mCategoryObjects + "/" + hashPath);
            }
        }

        /// <summary>
        /// Only the XXHash64 of the path is compared, so two paths with the same 64-bit hash cannot
        /// be told apart. Layers are searched newest first.
        /// </summary>
        public bool Exists(string path)
        {
            ulong hash = XXHash64.Hash(path);
            for (var i = mMountedLayers.Count - 1; i >= 0; i--)
            {
                var layer = mMountedLayers[i];
                if (layer.Exists(hash))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the cache path shared by all instances, or a path under it; it is virtual so a
        /// subclass can redirect it.
        /// </summary>
        public virtual string GetTempPath(string relative = null)
        {
            if (relative == null)
            {
                return mTempPath;
            }
            return mTempPath + "/" + relative;
        }

        /// <summary>
        /// TryGetValue is the fast path. If another thread adds a worker for the same path between
        /// the two calls, the update delegate returns the existing one, so only one worker is kept
        /// per path.
        /// </summary>
        public Worker GetWorker(string relativePath)
        {
            Worker w;
            if (mWorkers.TryGetValue(relativePath, out w))
            {
                return w;
            }
            return mWorkers.AddOrUpdate(relativePath, p => new Worker(this, p), (p, wk) => wk);
        }

        /// <summary>
        /// Resolves the name in two steps: the index file under indexes gives a SHA-1, and the
        /// object at that hash holds the IndexFile. A name that is already mounted is skipped, even
        /// if its file has changed since. With check set, every non-bundle entry must exist on disk
        /// or in StreamingAssets, or the mount throws and nothing is registered.
        /// </summary>
        public void Mount(string indexName, bool check = false)
        {
            if (string.IsNullOrEmpty(indexName))
            {
                throw new ArgumentException("indexName");
            }
            if (mMountedMap.ContainsKey(indexName))
            {
                return;
            }
            mLog.Debug("[FileSystem]挂载索引： " + indexName);
            byte[] bytes;
            using (var input = open(mCategoryIndexes, indexName))
            {
                if (input == null)
                {
                    throw new IOException("index file not found:" + indexName);
                }
                bytes = new byte[input.Length];
                input.Read(bytes, 0, bytes.Length);
            }
            var path = IndexFile.GetHashedPath(bytes);
            using (var input = open(mCategoryObjects, path))
            {
                if (input == null)
                {
                    throw new IOException("index ref not found:" + indexName);
                }
                var file = IndexFile.Read(input);
                mount(indexName, file, check);
            }
        }

        /// <summary>
        /// Returns null when no layer holds the path; the caller owns the returned stream and must
        /// dispose it.
        /// </summary>
        public Stream Open(string path)
        {
            var hash = XXHash64.Hash(path);
            for (var i = mMountedLayers.Count - 1; i >= 0; i--)
            {
                var layer = mMountedLayers[i];
                var stream = layer.Open(hash);
                if (stream != null)
                {
                    return stream;
                }
            }
            return null;
        }

        /// <summary>
        /// The job starts at once and is polled for completion; by default one index file per
        /// directory is kept.
        /// </summary>
        public PruneJob Prune(int preserve = 1)
        {
            var job = new PruneJob(this, preserve);
            job.Start();
            return job;
        }

        /// <summary>
        /// Null means no mounted layer has the path, as distinct from an empty array for an empty
        /// file.
        /// </summary>
        public byte[] ReadAllBytes(string path)
        {
            using (var r = Open(path))
            {
                if (r == null)
                {
                    return null;
                }
                var b = new byte[r.Length];
                r.Read(b, 0, b.Length);
                return b;
            }
        }

        public string ReadAllText(string path)
        {
            using (var r = Open(path))
            {
                if (r == null)
                {
                    return null;
                }
                // StreamReader uses UTF-8 unless a byte order mark indicates otherwise.
                return new StreamReader(r).ReadToEnd();
            }
        }

        /// <summary>
        /// Unlike Mount, this returns null instead of throwing when the index is missing, empty or
        /// unreadable, and it does not mount the result.
        /// </summary>
        public IndexFile ReadIndex(string indexName)
        {
            var index = read(mCategoryIndexes, indexName);
            if (index == null || index.Length == 0)
            {
                return null;
            }
            try
            {
                var hash = IndexFile.GetHashedPath(index);
                var objectData = read(mCategoryObjects, hash);
                if (objectData == null)
                {
                    return null;
                }
                return IndexFile.Read(new MemoryStream(objectData));
            }
            catch (Exception e)
            {
                mLog.Warn(string.Format(
                    "[FileSystem]加载索引 {0} 失败，文件可能已损坏：{1}",
                    indexName, e));
                return null;
            }
        }

        public RepairJob SelfRepair()
        {
            var job = new RepairJob(this);
            job.Start();
            return job;
        }

        /// <summary>
        /// Unknown names are ignored. The layer closes its bundles before it is removed from both
        /// collections.
        /// </summary>
        public void Unmount(string indexName)
        {
            mLog.Debug("[FileSystem]卸载索引：" + indexName);
            IndexLayer layer;
            if (!mMountedMap.TryGetValue(indexName, out layer))
            {
                return;
            }
            layer.Unmount();
            mMountedLayers.Remove(layer);
            mMountedMap.Remove(indexName);
        }

        public void UnmountAll()
        {
            // Iterates over a copy, because Unmount removes from mMountedLayers.
            foreach (var layer in new List<IndexLayer>(mMountedLayers))
            {
                Unmount(layer.Name);
            }
        }

        /// <summary>
        /// Stores the stream as an object first, then writes the 20 raw SHA-1 bytes as the index
        /// file, so the index refers to its content by hash. Without overwrite, an existing index
        /// name throws before anything is stored.
        /// </summary>
        public byte[] WriteIndex(string indexName, Stream input, bool overwrite = false)
        {
            var target = Path.Combine(Root, mCategoryIndexes, indexName);
            if (!overwrite && File.Exists(target))
            {
                throw new IOException("index file already exists:" + target);
            }

            var directoryName = Path.GetDirectoryName(target);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            var indexHash = addObject(input);
            File.WriteAllBytes(target, indexHash);
            return indexHash;
        }

        public byte[] WriteObject(Stream input)
        {
            return addObject(input);
        }

        /// <summary>
        /// Represents one mounted IndexFile. mEntryMap maps each path hash to its entry, and
        /// mPkgFiles holds an open PkgFile for each bundle entry, keyed by the bundle's own path
        /// hash.
        /// </summary>
        public class IndexLayer
        {
            public string Name { get; }
            private readonly FileSystem mFileSystem;
            private readonly Dictionary<ulong, IndexEntry> mEntryMap = new Dictionary<ulong, IndexEntry>();
            private readonly Dictionary<ulong, PkgFile> mPkgFiles = new Dictionary<ulong, PkgFile>();
            private readonly IndexFile mIndex;

            public IndexLayer(FileSystem fs, string name, IndexFile index)
            {
                mFileSystem = fs;
                Name = name;
                mIndex = index;
            }

            /// <summary>
            /// Direct entries are checked before the contents of bundles.
            /// </summary>
            public bool Exists(ulong pathHash)
            {
                if (mEntryMap.ContainsKey(pathHash))
                {
                    return true;
                }
                foreach (var pkgFile in mPkgFiles.Values)
                {
                    if (pkgFile.Exists(pathHash))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Bundle entries are opened and parsed here and stay open until Unmount, and a missing
            /// bundle object always throws. Other entries are checked for existence only when check
            /// is true. Bundle entries also go into mEntryMap, so opening a bundle's own path
            /// returns its raw object.
            /// </summary>
            public void Mount(bool check = true)
            {
                foreach (var entry in mIndex)
                {
                    mEntryMap[entry.Path] = entry;
                    if (entry.Type == IndexEntryType.Pkg)
                    {
                        var stream = mFileSystem.open(mCategoryObjects, entry.HashedPath);
                        if (stream == null)
                        {
                            throw new IOException("pkg '" + entry.HashedPath + "' in index file '" + Name + "' not exists");
                        }
                        var pkgFile = PkgFile.Read(stream);
                        mPkgFiles.Add(entry.Path, pkgFile);
                    }
                    else
                    {
                        if (check && !mFileSystem.Check(entry, false))
                        {
                            throw new IOException("entry '" + entry.HashedPath + "' in index file '" + Name + "' not exists");
                        }

                    }
                }
            }

            /// <summary>
            /// A direct entry wins over bundle contents. If a direct entry's object is missing, the
            /// error is logged and null is returned without searching the bundles.
            /// </summary>
            public Stream Open(ulong pathHash)
            {
                IndexEntry entry;
                if (mEntryMap.TryGetValue(pathHash, out entry))
                {
                    Stream entryStream = mFileSystem.open(mCategoryObjects, entry.HashedPath);
                    if (entryStream == null)
                    {
                        FileSystem.mLog.Error(string.Format("[IndexLayer]文件系统异常 {0:x}索引项存在但文件流不存在", pathHash));
                    }
                    return entryStream;
                }
                foreach (var pkgFile in mPkgFiles.Values)
                {
                    // Each bundle read yields an in-memory copy, so the returned stream does not
                    // depend on the bundle's file stream.
                    var ms = pkgFile.Read(pathHash);
                    if (ms != null)
                    {
                        return ms;
                    }
                }
                return null;
            }

            /// <summary>
            /// mPkgFiles entries are removed as their bundles close, and clearing mEntryMap leaves
            /// the layer unable to serve reads.
            /// </summary>
            public void Unmount()
            {
                foreach (var entry in mIndex)
                {
                    // A layer whose Mount failed holds only the bundles opened before the failure.
                    PkgFile pkgFile;
                    if (entry.Type == IndexEntryType.Pkg && mPkgFiles.TryGetValue(entry.Path, out pkgFile))
                    {
                        pkgFile.Close();
                        mPkgFiles.Remove(entry.Path);
                    }
                }
                mEntryMap.Clear();
            }
        }

        /// <summary>
        /// Hashes the stream from its current position to the end, rewinds to that position, and
        /// copies the data only when no object with that hash exists under Root. Writing identical
        /// content twice therefore stores a single file. The stream must support seeking.
        /// </summary>
        private byte[] addObject(Stream input)
        {
            var position = input.Position;
            byte[] hash;
            lock (mSha1)
            {
                hash = mSha1.ComputeHash(input);
            }
            var hashPath = IndexFile.GetHashedPath(hash);
            if (!exists(mCategoryObjects, hashPath))
            {
                input.Position = position;
                write(input, mCategoryObjects, hashPath);
            }
            return hash;
        }

        /// <summary>
        /// CreateDirectory also creates Root and any other missing parents.
        /// </summary>
        private void ensureDirectory(string name)
        {
            var r = Root + "/" + name;
            if (!Directory.Exists(r))
            {
                Directory.CreateDirectory(r);
            }
        }

        private bool exists(string category, string relativePath)
        {
            return File.Exists(Root + "/" + category + "/" + relativePath);
        }

        /// <summary>
        /// The layer is registered only after its Mount succeeds, so a failed mount leaves nothing
        /// in either collection.
        /// </summary>
        private void mount(string name, IndexFile index, bool check)
        {
            var l = new IndexLayer(this, name, index);
            try
            {
                l.Mount(check);
            }
            catch
            {
                // The layer is dropped, so the bundles it already opened are closed here.
                l.Unmount();
                throw;
            }
            mMountedMap.Add(name, l);
            mMountedLayers.Add(l);
        }

        /// <summary>
        /// A file on disk takes precedence over StreamingAssets. FileShare.Read lets several layers
        /// and jobs read the same object at once, and the StreamingAssets copy is wrapped in a
        /// non-writable MemoryStream.
        /// </summary>
        private Stream open(string category, string relativePath)
        {
            var path = Root + "/" + category + "/" + relativePath;
            if (File.Exists(path))
            {
                return File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            else
            {
                var data = StreamingAssets.Load(FileSystem.Prefix + "/" + category + "/" + relativePath);
                if (data != null)
                {
                    return new MemoryStream(data, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same lookup order as open but loads the whole file; returns null when neither
        /// source has it.
        /// </summary>
        private byte[] read(string category, string relativePath)
        {
            var path = Root + "/" + category + "/" + relativePath;
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
            return StreamingAssets.Load(FileSystem.Prefix + "/" + category + "/" + relativePath);
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, and the hash subdirectory is created on
        /// first use.
        /// </summary>
        private void write(Stream input, string category, string relativePath)
        {
            var path = Root + "/" + category + "/" + relativePath;
            var directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            using (var output = File.Open(path, FileMode.Create))
            {
                input.CopyTo(output);
            }
        }
    }

    /// <summary>
    /// One file in an index: Path is the XXHash64 of its logical path, Hash is the SHA-1 of its
    /// content, and Size is its size.
    /// </summary>
    public class IndexEntry
    {
        public byte[] Hash { get; internal set; }

        private string mHashedPath = null;
        /// <summary>
        /// Computed from Hash on first use and then cached; Hash must be 20 bytes or GetHashedPath
        /// throws.
        /// </summary>
        public string HashedPath { 
            get
            {
                if (mHashedPath == null)
                {
                    mHashedPath = IndexFile.GetHashedPath(Hash);
                }
                return mHashedPath;
            }
        }
        public ulong Path { get; internal set; }
        public UInt32 Size { get; internal set; }
        public IndexEntryType Type { get; internal set; }

        /// <summary>
        /// Two entries are equal when their size and content hash match; Path and Type are not
        /// compared, and Diff uses this to spot changed content at the same path.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            var entry = obj as IndexEntry;
            if (entry == null)
            {
                return false;
            }
            if (Size != entry.Size)
            {
                return false;
            }
            return BinaryUtility.AreEqual(Hash, entry.Hash);
        }
    }

    /// <summary>
    /// Stored as a PkgFile whose keys are path hashes. Each block holds one 25-byte EntryTableItem:
    /// a type byte, a 20-byte SHA-1 and a 32-bit size.
    /// </summary>
    public class IndexFile : IEnumerable<IndexEntry>
    {
        public struct EntryTableItem
        {
            public Byte Type;
            public Byte[] Hash;
            public UInt32 Size;

            public void Write(BinaryWriter writer)
            {
                writer.Write(Type);
                writer.Write(Hash);
                writer.Write(Size);
            }

            public static EntryTableItem Read(BinaryReader reader)
            {
                // The hash is always read as 20 bytes, the length GetHashedPath requires.
                return new EntryTableItem { Type = reader.ReadByte(), Hash = reader.ReadBytes(20), Size = reader.ReadUInt32() };
            }
        }

        private readonly Dictionary<UInt64, IndexEntry> mPathToEntry;
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Entries come out in dictionary order, not file order.
        /// </summary>
        public IEnumerator<IndexEntry> GetEnumerator()
        {
            return mPathToEntry.Values.GetEnumerator();
        }

        /// <summary>
        /// Each block is copied into memory and parsed. pkg.Hashes comes from a dictionary, so
        /// every path hash appears once and Add cannot collide.
        /// </summary>
        private IndexFile(Stream input)
        {
            var pkg = PkgFile.Read(input);
            mPathToEntry = new Dictionary<ulong, IndexEntry>(16);
            foreach (var hash in pkg.Hashes)
            {
                var item = EntryTableItem.Read(new BinaryReader(pkg.Read(hash)));
                var entry = new IndexEntry { Hash = item.Hash, Path = hash, Size = item.Size, Type = (IndexEntryType)item.Type };
                mPathToEntry.Add(entry.Path, entry);
            }
        }

        /// <summary>
        /// FileMode.Open throws FileNotFoundException for a missing object, which both jobs catch.
        /// </summary>
        public static IndexFile Read(string path)
        {
            using (var f = File.Open(path, FileMode.Open))
            {
                return Read(f);
            }
        }

        public static IndexFile Read(Stream input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            return new IndexFile(input);
        }

        /// <summary>
        /// Returns the entries of newFile whose path also exists in oldFile with a different size
        /// or hash. Paths that appear only in newFile, or only in oldFile, are not returned.
        /// </summary>
        public static IndexEntry[] Diff(IndexFile newFile, IndexFile oldFile)
        {
            var entries = new List<IndexEntry>();
            foreach (var nEntry in newFile)
            {
                var oEntry = oldFile.GetEntry(nEntry.Path);
                if (oEntry != null)
                {
                    if (!oEntry.Equals(nEntry))
                    {
                        entries.Add(nEntry);
                    }
                }
            }
            return entries.ToArray();
        }

        /// <summary>
        /// Turns a 20-byte SHA-1 into a relative path: the first byte as two lowercase hex digits,
        /// a slash, then the other 19 bytes as 38 hex digits. Bytes starting 0x0a, 0xff give a path
        /// beginning "0a/ff". Any other length throws, so an index file that does not hold exactly
        /// 20 bytes fails here.
        /// </summary>
        public static string GetHashedPath(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (bytes.Length != 20)
            {
                throw new ArgumentException("bytes");
            }
            var builder = new StringBuilder();
            builder.AppendFormat("{0:x2}/", bytes[0]);
            for (int i = 1; i < bytes.Length; i++)
            {
                builder.AppendFormat("{0:x2}", bytes[i]);
            }
            return builder.ToString();
        }

        public IndexEntry GetEntry(UInt64 hash)
        {
            IndexEntry entry;
            if (!mPathToEntry.TryGetValue(hash, out entry))
            {
                return null;
            }
            return entry;
        }

        /// <summary>
        /// Hashes the logical path with XXHash64, the same key the layers use.
        /// </summary>
        public IndexEntry GetEntry(string path)
        {
            ulong hash = XXHash64.Hash(path);
            return GetEntry(hash);
        }

    }
}
