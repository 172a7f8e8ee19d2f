/*
 * Runs the simulated player loop to check two things: which objects survive a scene load, and what
 * the engine does on each frame. Each test starts and ends with Player.Reset, so objects, fiber
 * work and handlers from one test are not carried into the next. The second test changes the
 * static Screen.width, so it saves the old width first and puts it back in finally.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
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
            // Hierarchy.Get builds the slash-separated path as nested objects and hands back the
            // same transform when asked again.
            var root = Hierarchy.Get("Core.Test/Pools");
            Assert.Equal("Core.Test", root.parent.name);
            Assert.Same(root, Hierarchy.Get("Core.Test/Pools"));
            var kept = new GameObject("Kept");
            kept.AddComponent<Blaze.Utilities.DontDestroyOnLoad>();
            var dropped = new GameObject("Dropped");

            // The checks come after Player.Frame, so the load has had a frame in which to take
            // effect.
            SceneManager.LoadScene("Next");
            Player.Frame();

            Assert.True(kept);
            // Unity's overloaded bool and == treat a destroyed object as false and null, even
            // though the C# reference is still set.
            Assert.False(dropped);
            Assert.True(dropped == null);
            // The hierarchy root was an ordinary scene object, so after the load Find no longer
            // sees the path.
            Assert.Null(GameObject.Find("Core.Test/Pools"));
        }

        [Fact]
        public void BlazeEngineDrainsTheFiberRunsCoroutinesAndReportsScreenChanges()
        {
            var oldWidth = Screen.width;
            try
            {
                MainThreadFiber.Initialize();
                var ran = 0;
                // Execute runs on a pool thread and does not run the action there. Wait makes sure
                // the action is queued before the frame that drains it, which is why ran is 1 only
                // after Player.Frame.
                Task.Run(() => MainThreadFiber.Execute(() => ran++)).Wait();
                var resized = 0;
                BlazeEngine.Instance.ScreenSizeChanged += () => resized++;
                Player.Frame();
                Assert.Equal(1, ran);

                var steps = 0;
                // With a 0.1 s wait per step, 3 frames give no step and each further 6 frames give
                // exactly one. The counts therefore depend on Player's frame time.
                var co = CoroutineManager.StartNew(count(() => steps++));
                Player.Run(3);
                Assert.Equal(0, steps);
                Player.Run(6);
                Assert.Equal(1, steps);
                Player.Run(6);
                Assert.Equal(2, steps);
                // Once the coroutine is stopped, 10 more frames add no step.
                CoroutineManager.Stop(co);
                Player.Run(10);
                Assert.Equal(2, steps);

                // A one-pixel width change, followed by two frames, fires ScreenSizeChanged
                // exactly once.
                Screen.width = oldWidth + 1;
                Player.Run(2);
                Assert.Equal(1, resized);
            }
            finally
            {
                Screen.width = oldWidth;
            }
        }

        /// <summary>
        /// Endless coroutine that waits 0.1 s and then steps, until it is stopped.
        /// </summary>
        private static IEnumerator count(Action step)
        {
            while (true)
            {
                yield return YielderFactory.WaitForSeconds(0.1f);
                step();
            }
        }
    }
}
