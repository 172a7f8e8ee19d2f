/*
 * Drives per-frame work for the rest of the code. Each Update first drains MainThreadFiber's
 * queue, then updates the registered IUpdatables in registration order, then compares the screen
 * size and safe area with the values last seen. ScreenSizeChanged or ScreenSafeAreaChanged is
 * raised only when a value differs. IsShuttingDown is static, so it is visible without an
 * instance; Awake clears it and OnApplicationQuit sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Blaze
{
    /// <summary>
    /// The persistent host object: each frame it runs the work queued on MainThreadFiber, updates
    /// registered IUpdatables and raises ScreenSizeChanged / ScreenSafeAreaChanged when the screen
    /// changes; coroutines started through CoroutineManager run on it.
    /// </summary>
    [Singleton]
    public class BlazeEngine : MonoBehaviour, IGameEngine
    {
        /// <summary>
        /// Updated in the order they were added; Remove drops only the first occurrence of a
        /// duplicate registration.
        /// </summary>
        private readonly List<IUpdatable> mUpdatables = new List<IUpdatable>();
        private int mScreenWidth;
        private int mScreenHeight;
        private Rect mSafeArea;

        public static BlazeEngine Instance
        {
            get { return Singleton.Get<BlazeEngine>(); }
        }

        /// <summary>
        /// True once the application has begun to quit.
        /// </summary>
        public static bool IsShuttingDown { get; private set; }

        public event Action ScreenSizeChanged;

        public event Action ScreenSafeAreaChanged;

        public void RegisterUpdatable(IUpdatable updatable)
        {
            mUpdatables.Add(updatable);
        }

        public void UnregisterUpdatable(IUpdatable updatable)
        {
            mUpdatables.Remove(updatable);
        }

        Coroutine IGameEngine.StartCoroutine(IEnumerator coroutine)
        {
            return StartCoroutine(coroutine);
        }

        private void Awake()
        {
            // Cleared here so a new engine instance starts with the flag off.
            IsShuttingDown = false;
            mScreenWidth = Screen.width;
            mScreenHeight = Screen.height;
            // Records the starting values, so the first Update raises no change events for the
            // initial screen.
            mSafeArea = Screen.safeArea;
        }

        private void Update()
        {
            // Runs queued cross-thread work before the updatables, so they see its effects in the
            // same frame.
            MainThreadFiber.Update();
            // Iterates over a snapshot, so an updatable may register or unregister during the
            // loop; one added there first runs next frame.
            foreach (var updatable in mUpdatables.ToArray())
            {
                updatable.Update();
            }
            if (Screen.width != mScreenWidth || Screen.height != mScreenHeight)
            {
                mScreenWidth = Screen.width;
                mScreenHeight = Screen.height;
                // Skips raising the event when nothing is subscribed.
                if (ScreenSizeChanged != null)
                {
                    ScreenSizeChanged();
                }
            }
            if (Screen.safeArea != mSafeArea)
            {
                mSafeArea = Screen.safeArea;
                if (ScreenSafeAreaChanged != null)
                {
                    ScreenSafeAreaChanged();
                }
            }
        }

        private void OnApplicationQuit()
        {
            IsShuttingDown = true;
        }
    }
}
