/*
 * Exercises the content-addressed file store behind FileSystem.Default. Objects sit under objects/
 * by SHA-1, named indexes under indexes/ point at an index object, packages hold files inside
 * objects, and the apk's builtin store acts as a read-only layer. Each test writes a store with
 * StoreFixture, then mounts, reads, writes or repairs it inside StoreFixture.Enter, which gives a
 * fresh Default and an empty persistent folder. Prune and SelfRepair return jobs that wait polls
 * until they finish.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Blaze.FileSystems;
using Xunit;

public class FileSystemTests
{
    /// <summary>
    /// Polls every 10 ms for up to 1000 rounds, about ten seconds, then requires the job to have
    /// finished with no error and full progress.
    /// </summary>
    private static void wait(FileSystem.Job job)
    {
        for (var i = 0; i < 1000 && !job.IsDone; i++)
        {
            Thread.Sleep(10);
        }
        Assert.True(job.IsDone);
        Assert.Null(job.Error);
        Assert.Equal(1f, job.Progress);
    }

    [Fact]
    public void MountsLayersNewestFirstWithPackagesAndApkFallback()
    {
        using (StoreFixture.Enter())
        {
            var fs = FileSystem.Default;
            StoreFixture.WriteStore(fs.Root, "base", StoreFixture.Text("a/b.lua", "base b", "shared.txt", "base"));
            StoreFixture.WriteStore(fs.Root, "patch", StoreFixture.Text("shared.txt", "patched"),
                new Dictionary<string, IDictionary<string, byte[]>> { { "lua.pkg", StoreFixture.Text("a/c/init.lua", "inner") } });

            // Mounting with check set verifies the objects; builtin is found inside base.apk, not
            // under Root.
            fs.Mount("builtin", true);
            fs.Mount("base", true);
            fs.Mount("patch", true);
            // The last mount wins: shared.txt exists in all three layers and reads as patch's
            // copy, not base's or the apk's.
            Assert.Equal("patched", fs.ReadAllText("shared.txt"));
            Assert.Equal("base b", fs.ReadAllText("a/b.lua"));
            // Files inside the package lua.pkg are reached by their own paths, not through the
            // package name.
            Assert.Equal("inner", fs.ReadAllText("a/c/init.lua"));
            // apk.txt exists only in the builtin layer, so lookups fall through to the apk.
            Assert.Equal("from the apk", fs.ReadAllText("apk.txt"));
            Assert.True(fs.Exists("a/c/init.lua"));
            // a/c is a directory inside the package, so a/c.lua matches nothing and Open gives
            // null rather than throwing.
            Assert.False(fs.Exists("a/c.lua"));
            Assert.Null(fs.Open("a/c.lua"));

            fs.Unmount("patch");
            // After patch is unmounted, base is the newest layer again and the package's files are
            // gone.
            Assert.Equal("base", Encoding.UTF8.GetString(fs.ReadAllBytes("shared.txt")));
            Assert.False(fs.Exists("a/c/init.lua"));
            fs.UnmountAll();
            Assert.Null(fs.ReadAllText("a/b.lua"));
            // An index name with no file under indexes throws instead of mounting nothing.
            Assert.Throws<IOException>(() => fs.Mount("missing"));
        }
    }

    [Fact]
    public void MountWithCheckFailsWhenAnObjectIsMissing()
    {
        using (StoreFixture.Enter())
        {
            var fs = FileSystem.Default;
            var files = StoreFixture.Text("x.txt", "x");
            StoreFixture.WriteStore(fs.Root, "v1", files);
            // Deletes the object holding x.txt so that the index points at a missing object.
            File.Delete(Path.Combine(fs.Root, "objects", StoreFixture.HashedPath(StoreFixture.Sha1(files["x.txt"]))));
            Assert.Throws<IOException>(() => fs.Mount("v1", true));
            // Without check the mount succeeds, and the missing file only shows up as null when
            // opened.
            fs.Mount("v1");
            Assert.Null(fs.Open("x.txt"));
        }
    }

    [Fact]
    public void WritesIndexAndChecksObjects()
    {
        using (StoreFixture.Enter())
        {
            var fs = FileSystem.Default;
            var data = Encoding.UTF8.GetBytes("object");
            // WriteObject stores the stream under its SHA-1 and returns that hash.
            var hash = fs.WriteObject(new MemoryStream(data));
            Assert.Equal(StoreFixture.Sha1(data), hash);
            Assert.True(fs.CheckObject(hash, true));

            var index = StoreFixture.Index(new[] { ("o.txt", (byte)0, data) });
            fs.WriteIndex("android/v1", new MemoryStream(index));
            // A second write to an existing index name throws unless overwrite is passed; with
            // overwrite it returns the SHA-1 of the index object.
            Assert.Throws<IOException>(() => fs.WriteIndex("android/v1", new MemoryStream(index)));
            Assert.Equal(StoreFixture.Sha1(index), fs.WriteIndex("android/v1", new MemoryStream(index), true));
            var read = fs.ReadIndex("android/v1");
            // Entries are looked up by path and carry the content hash.
            Assert.Equal(hash, read.GetEntry("o.txt").Hash);
            Assert.Null(fs.ReadIndex("android/v2"));
            fs.Mount("android/v1");
            Assert.Equal("object", fs.ReadAllText("o.txt"));
            fs.UnmountAll();

            var path = Path.Combine(fs.Root, "objects", StoreFixture.HashedPath(hash));
            File.WriteAllText(path, "broken");
            // Without verify, CheckObject only sees that the file exists; with verify it rehashes,
            // finds the mismatch and deletes the object.
            Assert.True(fs.CheckObject(hash));
            Assert.False(fs.CheckObject(hash, true));
            Assert.False(File.Exists(path));
            // Check on the entry now fails because its object is gone.
            Assert.False(fs.Check(read.GetEntry("o.txt")));
            // An object only in the apk exists and is never hashed.
            Assert.True(fs.CheckObject(StoreFixture.Sha1(StoreFixture.ApkFiles["apk.txt"]), true));
        }
    }

    [Fact]
    public void PruneKeepsTheNewestIndexInIndexesAndItsObjects()
    {
        using (StoreFixture.Enter())
        {
            var fs = FileSystem.Default;
            var oldOnly = StoreFixture.Text("old.txt", "old");
            var kept = StoreFixture.Text("keep.txt", "keep");
            StoreFixture.WriteStore(fs.Root, "v1", new Dictionary<string, byte[]>(oldOnly) { { "keep.txt", kept["keep.txt"] } });
            StoreFixture.WriteStore(fs.Root, "v2", kept);
            StoreFixture.WriteStore(fs.Root, "ios/v1", StoreFixture.Text("ios.txt", "ios"));
            // Backdating v1 leaves v2 as the newest index directly inside indexes.
            File.SetLastWriteTime(Path.Combine(fs.Root, "indexes", "v1"), System.DateTime.Now.AddHours(-1));

            wait(fs.Prune());
            // v1 is removed but ios/v1 in a subfolder is kept; the object for old.txt, used only
            // by v1, is deleted, while the one for keep.txt, shared with v2, survives.
            Assert.False(File.Exists(Path.Combine(fs.Root, "indexes", "v1")));
            Assert.True(File.Exists(Path.Combine(fs.Root, "indexes", "ios", "v1")));
            Assert.False(fs.CheckObject(StoreFixture.Sha1(oldOnly["old.txt"])));
            // Mounting with check proves that every object of the kept indexes is still there.
            fs.Mount("v2", true);
            fs.Mount("ios/v1", true);
            Assert.Equal("keep", fs.ReadAllText("keep.txt"));
        }
    }

    [Fact]
    public void SelfRepairDropsBrokenObjectsAndIndexesWithoutObject()
    {
        using (StoreFixture.Enter())
        {
            var fs = FileSystem.Default;
            var files = StoreFixture.Text("good.txt", "good", "bad.txt", "bad");
            StoreFixture.WriteStore(fs.Root, "v1", files);
            // lost is the SHA-1 of v2's index object, whose file is deleted below.
            var lost = StoreFixture.WriteStore(fs.Root, "v2", StoreFixture.Text("v2.txt", "v2"));
            var bad = Path.Combine(fs.Root, "objects", StoreFixture.HashedPath(StoreFixture.Sha1(files["bad.txt"])));
            File.WriteAllText(bad, "rotten");
            File.Delete(Path.Combine(fs.Root, "objects", StoreFixture.HashedPath(lost)));

            // Repair deletes objects whose content no longer matches their hash and drops index
            // files whose index object is missing.
            wait(fs.SelfRepair());
            Assert.False(File.Exists(bad));
            Assert.True(fs.CheckObject(StoreFixture.Sha1(files["good.txt"]), true));
            // v1 keeps its index file even though one of its objects was removed.
            Assert.True(File.Exists(Path.Combine(fs.Root, "indexes", "v1")));
            Assert.False(File.Exists(Path.Combine(fs.Root, "indexes", "v2")));
        }
    }

    [Fact]
    public void PkgFileReadsVersion1PlainAndVersion2Deflated()
    {
        var big = new byte[100000];
        for (var i = 0; i < big.Length; i++)
        {
            big[i] = (byte)(i * 7 % 251);
        }
        var files = new Dictionary<string, byte[]> { { "big.bin", big }, { "a.txt", Encoding.UTF8.GetBytes("a") } };
        // Version 1 has no flags column and stores blocks plain even though deflate is asked for;
        // version 2 deflates them.
        foreach (var version in new[] { 1, 2 })
        {
            using (var pkg = PkgFile.Read(new MemoryStream(StoreFixture.Pkg(files, version, true))))
            {
                Assert.Equal(big, pkg.Read("big.bin").ToArray());
                Assert.Equal("a", Encoding.UTF8.GetString(pkg.Read("a.txt").ToArray()));
                // Exists takes the xxHash64 of the path rather than the path itself.
                Assert.True(pkg.Exists(StoreFixture.PathHash("a.txt")));
                Assert.Null(pkg.Read("b.txt"));
            }
        }
        var broken = StoreFixture.Pkg(files);
        // Replacing the P of the PKG magic makes Read reject the file.
        broken[0] = (byte)'Z';
        Assert.ThrowsAny<System.Exception>(() => PkgFile.Read(new MemoryStream(broken)));

        // A block whose stored size exceeds its deflated data ends the read instead of spinning.
        var shortBlock = StoreFixture.Pkg(StoreFixture.Text("a.txt", "a"));
        // Header bytes 12 to 15 hold the block-table position, and 4 bytes past it is the first
        // row's Size, set here to 1000 while the deflated data expands to a single byte.
        System.BitConverter.GetBytes(1000).CopyTo(shortBlock, System.BitConverter.ToInt32(shortBlock, 12) + 4);
        var read = System.Threading.Tasks.Task.Run(() => PkgFile.Read(new MemoryStream(shortBlock)).Read("a.txt"));
        // If the read hung, Wait would return false after 5 seconds without throwing and the
        // assertion would fail; an exception thrown inside the task arrives wrapped in
        // AggregateException.
        Assert.IsType<EndOfStreamException>(Assert.Throws<System.AggregateException>(() => read.Wait(5000)).InnerException);
    }

    [Fact]
    public void IndexFileDiffReturnsChangedEntriesPresentInBoth()
    {
        var one = Encoding.UTF8.GetBytes("1");
        var two = Encoding.UTF8.GetBytes("2");
        var oldFile = IndexFile.Read(new MemoryStream(StoreFixture.Index(new[] { ("same", (byte)0, one), ("changed", (byte)0, one), ("gone", (byte)0, one) })));
        var newFile = IndexFile.Read(new MemoryStream(StoreFixture.Index(new[] { ("same", (byte)0, one), ("changed", (byte)1, two), ("added", (byte)0, two) })));

        // same is unchanged and gone and added each exist on one side only, so only changed is
        // returned.
        var diff = IndexFile.Diff(newFile, oldFile);
        var entry = Assert.Single(diff);
        Assert.Equal(StoreFixture.PathHash("changed"), entry.Path);
        // The entry describes the new side: type byte 1 is Pkg, the object path comes from the
        // hash of "2", and the size is its length, 1.
        Assert.Equal(IndexEntryType.Pkg, entry.Type);
        Assert.Equal(StoreFixture.HashedPath(StoreFixture.Sha1(two)), entry.HashedPath);
        Assert.Equal(1u, entry.Size);
    }
    [Fact]
    public void ManifestInfoRoundTrips()
    {
        var hash = new byte[16];
        hash[0] = 0xab;
        hash[15] = 0x01;
        // A size of 2 to the 33rd checks that sizes beyond 32 bits survive the round trip.
        var manifest = new Blaze.Versions.ManifestInfo { Objects = new[] { new Blaze.Versions.ObjectInfo { Hash = hash, Path = "lua/main.lua", Size = 1L << 33 } } };
        var ms = new MemoryStream();
        manifest.Write(new BinaryWriter(ms));
        ms.Position = 0;
        var read = new Blaze.Versions.ManifestInfo();
        read.Load(new BinaryReader(ms));
        var it = Assert.Single(read.Objects);
        Assert.Equal(("lua/main.lua", 1L << 33), (it.Path, it.Size));
        // The 16-byte hash gives 32 hex digits; the first two, ab, form the folder and the
        // remaining 30 are 28 zeros followed by 01.
        Assert.Equal("ab/" + new string('0', 28) + "01", it.GetHashPath());
    }
}
