using System;
using System.Collections.Generic;
using Blaze.Logging;

namespace Blaze
{
    /// <summary>
    /// Runs work queued from any thread (socket callbacks, workers) on the main thread: Execute
    /// queues, and the frame loop calls Update once per frame to run what is queued.
    /// </summary>
    public static class MainThreadFiber
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(MainThreadFiber));

        private static readonly object mLock = new object();

        private static Queue<Action> mPending = new Queue<Action>();

        /// <summary>
        /// Makes sure the persistent BlazeEngine exists: it drains the queue in its Update, once per frame.
        /// </summary>
        public static void Initialize()
        {
            var engine = BlazeEngine.Instance;
        }

        /// <summary>
        /// Queues the action to run on the main thread at the next Update; callable from any thread.
        /// </summary>
        public static void Execute(Action action)
        {
            if (action == null)
            {
                return;
            }

            lock (mLock)
            {
                mPending.Enqueue(action);
            }
        }

        /// <summary>
        /// Runs the work queued before this call, in order; work queued while it runs waits for the
        /// next call. Returns the number of actions run.
        /// </summary>
        public static int Update()
        {
            Queue<Action> running;
            lock (mLock)
            {
                if (mPending.Count == 0)
                {
                    return 0;
                }

                running = mPending;
                mPending = new Queue<Action>();
            }

            var count = 0;
            while (running.Count > 0)
            {
                var action = running.Dequeue();
                count++;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    mLogger.Error("[MainThreadFiber]" + e);
                }
            }

            return count;
        }
    }
}
