namespace Fenralia.Platform.Core
{
    /// <summary>
    /// 数据流池，用于减少Gc，节约性能
    /// </summary>
    public static partial class InOutStreamPool
    {
        /// <summary>
        /// 获取out流
        /// </summary>
        /// <returns></returns>
        public static InOutStream.OutStream GetOutStream()
        {
            // Both pools share no lock with each other, so taking an out stream never waits on a
            // caller returning an in stream.
            lock (m_OutStreamCach)
            {
                return m_OutStreamCach.GetItem();
            }
        }

        /// <summary>
        /// 放入out流
        /// </summary>
        /// <param name="stream"></param>
        public static void PutOutStream(InOutStream.OutStream stream)
        {
            lock (m_OutStreamCach)
            {
                // Release runs before the stream goes back into the pool, so the next GetOutStream
                // caller gets it already reset.
                stream.Release();
                m_OutStreamCach.PutItem(ref stream);
            }
        }

        /// <summary>
        /// 获取in流
        /// </summary>
        /// <returns></returns>
        public static InOutStream.InStream GetInStream()
        {
            lock (m_InStreamCach)
            {
                return m_InStreamCach.GetItem();
            }
        }

        /// <summary>
        /// 放入in流
        /// </summary>
        /// <param name="stream"></param>
        public static void PutInStream(InOutStream.InStream stream)
        {
            lock (m_InStreamCach)
            {
                // Release runs before PutItem, so no pooled in stream keeps the data it held when
                // it was returned.
                stream.Release();
                m_InStreamCach.PutItem(ref stream);
            }
        }


        /// <summary>
        /// 清理流
        /// </summary>
        public static void Clear()
        {
            // The two pools are cleared under separate locks, one after the other, so another
            // thread can use the in pool while the out pool is being cleared.
            lock (m_OutStreamCach)
            {
                m_OutStreamCach.Clear();
            }

            lock (m_InStreamCach)
            {
                m_InStreamCach.Clear();
            }
        }
    }
}
