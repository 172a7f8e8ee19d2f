using System;
using Blaze;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Core
{
    public class FrameLoopTests : IDisposable
    {
        public FrameLoopTests()
        {
            Player.Reset();
        }

        public void Dispose()
        {
            Player.Reset();
        }

        [Fact]
        public void HierarchyAndDontDestroyOnLoadSurviveASceneLoad()
        {
            var root = Hierarchy.Get("Core.Test/Pools");
            Assert.Equal("Core.Test", root.parent.name);
            Assert.Same(root, Hierarchy.Get("Core.Test/Pools"));
            var kept = new GameObject("Kept");
            kept.AddComponent<Blaze.Utilities.DontDestroyOnLoad>();
            var dropped = new GameObject("Dropped");

            SceneManager.LoadScene("Next");
            Player.Frame();

            Assert.True(kept);
            Assert.False(dropped);
            Assert.True(dropped == null);
            Assert.Null(GameObject.Find("Core.Test/Pools"));
        }
    }
}
