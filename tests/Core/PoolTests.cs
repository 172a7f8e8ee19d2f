/*
 * Tests the asset loader pool, the binary and resource loaders, and the game-object pools, each
 * against a fresh temporary persistent data folder. The constructor points
 * Application.persistentDataPath at a new directory under the temp path. Dispose first unloads
 * every pooled loader, then resets the player, deletes that directory and restores the path saved
 * in mOldPdp. Loaders are taken with Get or Create, started with FluentStart and handed back with
 * Put. CleanupAll then disposes a loader once its reference count has dropped to zero.
 */
using System;
using System.IO;
using Blaze;
using Blaze.Loaders;
using Blaze.Pooling;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class PoolTests : IDisposable
    {
        /// <summary>
        /// Read when the test object is built, so Dispose can put the shared static path back.
        /// </summary>
        private readonly string mOldPdp = Application.persistentDataPath;

        public PoolTests()
        {
            Player.Reset();
            // "N" formats the GUID as 32 hex digits with no dashes, so repeated runs never share a
            // folder.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "core-pool-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
        }

        public void Dispose()
        {
            AssetLoaderPool.UnloadAll();
            Player.Reset();
            Directory.Delete(Application.persistentDataPath, true);
            Application.persistentDataPath = mOldPdp;
        }

        /// <summary>
        /// Loader that finishes at once with its URI in upper case as the result. It counts starts
        /// and disposals so the tests can see both sharing and cleanup.
        /// </summary>
        public sealed class CountingLoader : AssetLoaderBase
        {
            public int Starts;
            public int Disposes;

            protected override void OnStart()
            {
                Starts++;
                // Finish is called inside OnStart, so a synchronous start returns with Result
                // already set: "x" gives "X".
                Finish(null, Uri.ToUpper());
            }

            protected override void OnDispose()
            {
                Disposes++;
                base.OnDispose();
            }
        }

        [Fact]
        public void AssetLoaderPoolSharesLoadersByUriAndDisposesWhenNoReferenceIsLeft()
        {
            // Two Gets for the same URI yield one loader with RefCount 2, and that loader has been
            // started only once.
            var a = AssetLoaderPool.Get<CountingLoader>("x").AsSync().FluentStart();
            var b = AssetLoaderPool.Get<CountingLoader>("x").FluentStart();
            Assert.Same(a, b);
            Assert.Equal(2, a.RefCount);
            Assert.Equal(1, a.Starts);
            Assert.Equal("X", a.Result);

            // One Put drops RefCount to 1, so cleanup keeps the loader.
            AssetLoaderPool.Put(a);
            AssetLoaderPool.CleanupAll();
            Assert.False(a.IsDisposed);

            AssetLoaderPool.Put(b);
            // Taken again before the cleanup: the same loader comes back with its result.
            Assert.Same(a, AssetLoaderPool.Get<CountingLoader>("x"));
            // Taking the loader again counts as a reference, so RefCount is back to 1 after both
            // earlier Puts.
            Assert.Equal(1, a.RefCount);
            AssetLoaderPool.Put(a);
            // Now the count is zero, so cleanup disposes the loader exactly once, and the next Get
            // builds a new one.
            AssetLoaderPool.CleanupAll();
            Assert.True(a.IsDisposed);
            Assert.Equal(1, a.Disposes);
            Assert.NotSame(a, AssetLoaderPool.Get<CountingLoader>("x"));
        }

        [Fact]
        public void BinaryLoaderReadsThePersistentFileSyncAndAsync()
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "data.bin"), new byte[] { 1, 2, 3 });
            // AsSync makes FluentStart read the file before it returns. The name is resolved
            // against persistentDataPath.
            var sync = AssetLoaderPool.Get<BinaryLoader>("data.bin").AsSync().FluentStart();
            Assert.Equal(new byte[] { 1, 2, 3 }, sync.Bytes);
            AssetLoaderPool.Put(sync);
            AssetLoaderPool.CleanupAll();

            // Without AsSync the read is not done right after starting. RunUntil must return true,
            // so the load has to finish within the bounds it is given.
            var async = AssetLoaderPool.Create<BinaryLoader>("data.bin").FluentStart();
            Assert.False(async.IsDone);
            Assert.True(Player.RunUntil(() => async.IsDone, 200, 5));
            // Error is passed as the failure message, so a failed run shows why it failed.
            Assert.True(async.IsOk, async.Error);
            Assert.Equal(new byte[] { 1, 2, 3 }, async.Bytes);
        }

        [Fact]
        public void AssetLoaderFallsBackToResources()
        {
            // Resources is pointed at the temp folder so note.txt is found there. The finally
            // block sets it back to null.
            Resources.Folder = Application.persistentDataPath;
            File.WriteAllText(Path.Combine(Resources.Folder, "note.txt"), "hi");
            try
            {
                // The loaded result is a TextAsset holding the file's text.
                var loader = AssetLoaderPool.Get<AssetLoader>("note.txt").AsSync().FluentStart();
                Assert.Equal("hi", ((TextAsset)loader.Result).text);
            }
            finally
            {
                Resources.Folder = null;
            }
        }

        [Fact]
        public void GameObjectPoolManagerCreatesGetsAndPuts()
        {
            var prefab = new GameObject("Bullet");
            new GameObject("Trail").transform.SetParent(prefab.transform, false);
            var manager = GameObjectPoolManager.Instance;
            // Registers the prefab under pool id 7. The Gets below return active clones that carry
            // the prefab's child and a PoolObject with that id.
            manager.Create(7, prefab, 2);

            var first = manager.Get(7);
            Assert.Equal("Bullet(Clone)", first.name);
            Assert.Equal(1, first.transform.childCount);
            Assert.Equal(7, first.GetComponent<PoolObject>().PoolId);
            Assert.True(first.activeSelf);
            var second = manager.Get(7);
            var third = manager.Get(7);
            Assert.NotSame(first, second);
            Assert.NotSame(second, third);

            // Put deactivates the instance and marks it as pooled. The next Get for id 7 returns
            // that same instance, while the unknown id 8 gives null.
            manager.Put(second);
            Assert.True(second.GetComponent<PoolObject>().IsPooled);
            Assert.False(second.activeSelf);
            Assert.Same(second, manager.Get(7));
            Assert.Null(manager.Get(8));

            // Deleting the pool destroys its instances, which shows after the frame, and removes
            // the pool entry.
            manager.DeletePool(7);
            Player.Frame();
            Assert.True(first == null);
            Assert.Null(manager.GetPool(7));
        }

        [Fact]
        public void ComponentPoolTakesBackWhatItsUntypedGetHandsOut()
        {
            // Used through the untyped IObjectPool, where Get returns object. Put takes the cast
            // Transform back and deactivates its game object.
            IObjectPool pool = new ComponentPool<Transform>(new LoopGameObjectPool(new GameObject("Cell"), 2));
            var item = (Transform)pool.Get();
            pool.Put(item);
            Assert.False(item.gameObject.activeSelf);
            Assert.Same(item, pool.Get());
        }

        [Fact]
        public void HierarchyCreatesAPathAgainOnceItsObjectIsDestroyed()
        {
            // Destroying the parent drops the cached path. After a frame, Get builds the path anew
            // and caches the new transform.
            var first = Hierarchy.Get("PoolTestsRoot/Layer");
            Assert.Equal("PoolTestsRoot", first.parent.name);
            UnityEngine.Object.Destroy(first.parent.gameObject);
            Player.Frame();
            var second = Hierarchy.Get("PoolTestsRoot/Layer");
            Assert.True(second != null && second.parent != null);
            Assert.Same(second, Hierarchy.Get("PoolTestsRoot/Layer"));
        }
    }
}
