/*
 * Recycles InStream and OutStream objects through two locked stacks. A Get call pops a pooled
 * stream or creates a new one, and a Put call empties the stream and pushes it back for reuse.
 */
using Blaze.Logging;
using InOutStream;

namespace Fenralia.Platform.Core
{
    public static class InOutStreamPool
    {
        private static ConcurrentStack<InStream> mInStreams = new ConcurrentStack<InStream>();
        private static ConcurrentStack<OutStream> mOutStreams = new ConcurrentStack<OutStream>();

        /// <summary>
        /// Replaces both stacks and drops the pooled streams. Streams handed out earlier can still
        /// be put into the new stacks.
        /// </summary>
        public static void Clear()
        {
            mInStreams = new ConcurrentStack<InStream>();
            mOutStreams = new ConcurrentStack<OutStream>();
        }

        public static InStream GetInStream()
        {
            if (mInStreams.TryPop(out var result))
            {
                return result;
            }

            result = new InStream();
            return result;
        }

        public static OutStream GetOutStream()
        {
            if (mOutStreams.TryPop(out var result))
            {
                return result;
            }

            result = new OutStream();
            return result;
        }

        public static void PutInStream(InStream stream)
        {
            // Length and position are reset so the next user starts with an empty stream. Nothing
            // checks for duplicates, so putting the same stream twice lets two callers get it.
            stream.SetLength(0);
            stream.Position = 0;
            mInStreams.Push(stream);
        }

        public static void PutOutStream(OutStream stream)
        {
            stream.SetLength(0);
            stream.Position = 0;
            mOutStreams.Push(stream);
        }
    }
}
