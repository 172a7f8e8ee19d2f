/*
 * Downloads the objects listed in named index files that the file system does not yet hold, then
 * checks them. Start launches run on its own thread, or queues the updater while two are already
 * running. run fetches the indexes on a second thread, collects the entries that fail CheckObject
 * and waits in Pending for Confirm. It then lets MaxParallel threads drain a bag of Workers,
 * checks the files and sets Success or Fail. State is written by these threads and read by callers
 * through IsDone and GetStatistics. Stop clears mUpdateThread, which the waits in run compare
 * against, and when run ends it starts the next queued updater.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Blaze.Logging;

namespace Blaze.FileSystems
{
    public class Updater
    {
        public struct Statistics
        {
            public int Speed { get; internal set; }
            public int TotalSize { get; internal set; }
            public int DownloadedSize { get; internal set; }
            public int EstimatedRemainTime { get; internal set; }

            public override string ToString()
            {
                return $"{Speed}K/S {DownloadedSize}/{TotalSize} ETA:{EstimatedRemainTime}";
            }
        }

        /// <summary>
        /// run sets these in order: Fetch, Pending, Download, Check, then Success, or Fail at any
        /// step. Queued and QueuedStop come only from Start and Stop.
        /// </summary>
        public enum Statement
        {
            Idle,
            Queued,
            QueuedStop,
            Fetch,
            Pending,
            Download,
            Check,
            Fail,
            Success
        }

        private Thread mUpdateThread;
        /// <summary>
        /// Read by the download threads before each worker. Clearing it makes them exit after their
        /// current one.
        /// </summary>
        private bool mDownloadThreadRunFlag;
        private Thread mIndexThread;
        /// <summary>
        /// Set by the index thread and polled by run.
        /// </summary>
        private bool mIsDownloadIndexsOK;
        private DateTime mStartDownIndexTime;
        /// <summary>
        /// Download threads that have not exited yet. It is set before they start and lowered under
        /// mRunningThreadCountLock.
        /// </summary>
        private int mRunningThreadCount;
        private FileSystem mFileSystem;
        private int mTotalSize;
        private bool mConfirmed;
        private const int mMaxWorkerCount = 2;
        /// <summary>
        /// Static and shared by every Updater. It counts runs that have begun and not yet finished,
        /// and Start compares it with mMaxWorkerCount.
        /// </summary>
        private static int mWorkingCount;
        private string mResServer;
        public bool IsDone => State == Statement.Fail || State == Statement.Success;
        public Statement State { get; protected set; }

        public void Add(string indexName)
        {
            mLog.Info("[Updater_Thread]新增一个需要检测的索引名:" + indexName);
            // Held in a set, so adding the same name twice keeps one entry.
            mIndexNames.Add(indexName);
        }

        public void Confirm()
        {
            mConfirmed = true;
        }

        public int Timeout { get; set; } = 15000;
        private static readonly Log mLog = LogManager.GetLogger(typeof(Updater));

        /// <summary>
        /// Every worker of the current run, summed by GetStatistics.
        /// </summary>
        private readonly ConcurrentBag<Worker> mWorkers = new ConcurrentBag<Worker>();

        /// <summary>
        /// Workers not yet taken by a download thread.
        /// </summary>
        private readonly ConcurrentBag<Worker> mWaittingWorkers = new ConcurrentBag<Worker>();

        private List<Thread> mDownloadThreadList = new List<Thread>();

        private List<IndexFile> mIndexFiles = new List<IndexFile>();
        private object mRunningThreadCountLock = new object();
        private HashSet<string> mIndexNames = new HashSet<string>();

        /// <summary>
        /// Updaters that Start deferred because the limit was reached. They are started one at a
        /// time from the finally block in run.
        /// </summary>
        private static readonly ConcurrentQueue<Updater> mQueuedUpdaters = new ConcurrentQueue<Updater>();

        /// <summary>
        /// Number of download threads started for one run.
        /// </summary>
        public int MaxParallel { get; set; } = 5;

        public Updater(FileSystem fs = null)
        {
            State = Statement.Idle;
            mFileSystem = fs == null ? FileSystem.Default : fs;
        }

        public string Dump()
        {
            string threadDump = "{";

            for(int index = 0;index < mDownloadThreadList.Count;index++)
            {
                threadDump += index + "-" + mDownloadThreadList[index].ThreadState + ";";
            }
            threadDump += $"工作中线程数:{mRunningThreadCount};";

            threadDump += "}";
            return $"State:{State} UpdateThread:{(mUpdateThread == null ? "null" : mUpdateThread.ThreadState.ToString())} " +
                $"Worker线程组:{threadDump} " +
                $"STA:{GetStatistics()}";
        }

        /// <summary>
        /// eta is 0 outside Download and -1 while speed is 0. Otherwise it uses integer division:
        /// total 1000, downloaded 400, speed 50 gives 12.
        /// </summary>
        public Statistics GetStatistics()
        {
            var speed = 0;
            int downloadedSize = 0;
            foreach (var worker in mWorkers)
            {
                downloadedSize += worker.DownloadedSize;
                speed += worker.Speed;
            }
            int eta;
            if (State != Statement.Download)
            {
                eta = 0;
            }
            else if (speed == 0)
            {
                eta = -1;
            }
            else
            {
                eta = (mTotalSize - downloadedSize) / speed;
            }
            return new Statistics
            {
                Speed = speed,
                DownloadedSize = downloadedSize,
                TotalSize = mTotalSize,
                EstimatedRemainTime = eta
            };
        }

        public void Start()
        {
            mLog.Info("[Updater_Thread]开始更新");

            // A Stop while queued followed by Start just returns to Idle. The queued entry is then
            // skipped when dequeued, because its State is no longer Queued.
            if (State == Statement.QueuedStop)
            {
                State = Statement.Idle;
                mLog.Info("[Updater_Thread]在队列中，设置为空闲，返回");
                return;
            }
            // Starting while queued or during a run throws.
            if (State != Statement.Idle && State != Statement.Fail && State != Statement.Success)
            {
                mLog.Info($"[Updater_Thread]状态异常:{State}");
                throw new InvalidOperationException();
            }

            // With Silent set, the Pending wait in run ends at once. Set before queueing, since a
            // queued updater is later started through doWork alone.
            mConfirmed = Silent;

            if (mWorkingCount >= mMaxWorkerCount)
            {
                mLog.Info($"[Updater_Thread]并发已满({mWorkingCount}/{mMaxWorkerCount})，加入队列，排队={mQueuedUpdaters.Count}");
                State = Statement.Queued;
                mQueuedUpdaters.Enqueue(this);
                return;
            }

            mLog.Info("[Updater_Thread]确保线程队列已关闭");
            // Waits for any earlier run of this updater to end before launching a new one.
            stopUpdaterThread();

            mLog.Info("[Updater_Thread] doWrok");
            doWork();
        }

        public void Stop()
        {
            // A queued updater is only marked, and the finally block in run skips it.
            if (State == Statement.Queued)
            {
                State = Statement.QueuedStop;
                return;
            }
            stopUpdaterThread();
            State = Statement.Idle;
        }

        private IndexFile downloadIndexFile(string indexName)
        {
            // Run gives the path of the local index file, whether it already existed or had to be
            // fetched. The object named by its hash is fetched next, and then the index is read
            // through the file system.
            var bytes = File.ReadAllBytes(getWorker("indexes/" + indexName).Run());
            var hash = IndexFile.GetHashedPath(bytes);
            getWorker("objects/" + hash).Run();
            return mFileSystem.ReadIndex(indexName);
        }

        private void doWork()
        {
            // Counted until run ends; see the finally block in run.
            Interlocked.Increment(ref mWorkingCount);
            // run compares this field with its own thread to notice Stop.
            mUpdateThread = new Thread(run);
            mUpdateThread.Start();
            mLog.Info("[Updater_Thread]Updater线程启动");
            foreach (var name in mIndexNames)
            {
                mLog.Info("    索引名:" + name);
            }
        }

        private void run()
        {
            mTotalSize = 0;
            // Workers of an earlier run would be counted and downloaded again.
            mWorkers.Clear();
            mWaittingWorkers.Clear();
            State = Statement.Fetch;
            mIsDownloadIndexsOK = false;
            mStartDownIndexTime = DateTime.Now;

            // On .NET an exception escaping a thread ends the process, so it is logged here;
            // mIsDownloadIndexsOK stays false and run fails once the thread has ended.
            mIndexThread = new Thread(() => { try { downloaderIndex(); } catch (Exception e) { mLog.Error("[Updater_Thread]下载索引清单异常：" + e.Message); } });
            mIndexThread.Start();

            // Timeout is in milliseconds. A value of 0 or less waits for the indexes with no
            // limit. The waits also end when the index thread ends or Stop is called.
            if(Timeout > 0)
            {
                while (!mIsDownloadIndexsOK && mIndexThread.IsAlive && mUpdateThread == Thread.CurrentThread)
                {
                    // Elapsed milliseconds since the index thread started.
                    int outSeconds = (int)(DateTime.Now - mStartDownIndexTime).TotalMilliseconds;
                    if(outSeconds >= Timeout)
                    {
                        mLog.Error("[Updater_Task]下载索引清单超时");
                        // .NET has no Thread.Abort: the index thread is left to end on its own.
                        break;
                    }
                    Thread.Sleep(100);
                }
            }
            else 
            {
                while (!mIsDownloadIndexsOK && mIndexThread.IsAlive && mUpdateThread == Thread.CurrentThread)
                {
                    Thread.Sleep(100);
                }
            }

            mLog.Info($"[Updater_Thread]任务启动，已下载索引={mIndexFiles.Count}");
            try
            {
                // Checked inside try, so that the finally block below also runs after a timeout,
                // a failed index thread or Stop.
                if (!mIsDownloadIndexsOK)
                {
                    State = Statement.Fail;
                    return;
                }
                mLog.Info("[Updater_Thread]所有清单文件已准备就绪");
                var entries = new Dictionary<string, IndexEntry>();
                foreach (var file in mIndexFiles)
                {
                    foreach (var entry in file)
                    {
                        // Entries are keyed by HashedPath, so an object listed in several indexes
                        // is downloaded once, and only objects CheckObject rejects are kept.
                        if (!entries.ContainsKey(entry.HashedPath) && !mFileSystem.CheckObject(entry.Hash, StrictMode))
                        {
                            entries.Add(entry.HashedPath, entry);
                        }
                    }
                }

                if (entries.Count > 0)
                {
                    foreach (var entry in entries.Values)
                    {
                        mTotalSize += (int)entry.Size;
                    }
                    State = Statement.Pending;
                    // Blocks until Confirm is called, unless Silent was set at Start, or until Stop.
                    while (!mConfirmed && mUpdateThread == Thread.CurrentThread)
                    {
                        Thread.Sleep(10);
                    }
                    // Stop during Pending: run returns, and the finally block still runs.
                    if (mUpdateThread != Thread.CurrentThread)
                    {
                        return;
                    }
                    mLog.Info($"[Updater_Thread]开始下载，共{entries.Count}个文件（{mTotalSize / 1024f / 1024f:F2}M） 并发={MaxParallel}");

                    State = Statement.Download;
                    // One worker per missing object, added to both bags.
                    foreach (var entry in entries.Values)
                    {
                        var worker = getWorker("objects/" + entry.HashedPath);
                        mWorkers.Add(worker);
                        mWaittingWorkers.Add(worker);
                    }

                    startDownLoadThreads();
                    // Each download thread exits when the waiting bag is empty, when it hits an
                    // exception, or when the run flag is cleared.
                    while (mRunningThreadCount > 0)
                    {
                        Thread.Sleep(10); 
                    }
                    stopDownLoadThreads();
                }

                // Workers left in the bag mean every download thread ended before taking them.
                if (mWaittingWorkers.Count > 0)
                {
                    mLog.Info("[Updater_Thread]更新被强制终止");
                    State = Statement.Fail;
                    return;
                }

                mLog.Info("[Updater_Thread]所有文件已更新");
                mLog.Verbose($"[Updater_Thread]开始校验文件系统 严格模式={StrictMode}");
                State = Statement.Check;

                // StrictMode checks every entry of every index, while otherwise only the newly
                // downloaded entries are checked.
                if (StrictMode)
                {
                    foreach (var file in mIndexFiles)
                    {
                        foreach (var entry in file)
                        {
                            if (!mFileSystem.Check(entry, true))
                            {
                                mLog.Error("[Updater_Thread]文件校验失败：" + entry.HashedPath);
                                State = Statement.Fail;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var entry in entries.Values)
                    {
                        if (!mFileSystem.Check(entry, true))
                        {
                            mLog.Error("[Updater_Thread]文件校验失败：" + entry.HashedPath);
                            State = Statement.Fail;
                            return;
                        }
                    }
                }

                State = Statement.Success;
                mLog.Info("[Updater_Thread]所有文件已校验，更新完成");
            }
            catch (AggregateException ae)
            {
                State = Statement.Fail;
                mLog.Error($"[Updater_Thread]下载索引清单异常：{ae.Flatten()}");
            }
            catch (Exception ex)
            {
                State = Statement.Fail;
                mLog.Error("[Updater_Thread]下载索引清单异常" + ex.GetType().Name + "：" + ex.Message + " " + ex.StackTrace);
            }
            finally
            {
                mLog.Info("[Updater_Thread]准备下一组updater");
                // Starts at most one queued updater and calls doWork directly, which skips Start's
                // state checks. TryDequeue is retried while the queue still reports items; an
                // updater stopped while queued is dropped.
                while (mQueuedUpdaters.Count > 0)
                {
                    if (mQueuedUpdaters.TryDequeue(out var queuedUpdater) && queuedUpdater.State == Statement.Queued)
                    {
                        mLog.Info("[Updater_Thread]下一组更新开始");
                        queuedUpdater.doWork();
                        break;
                    }
                }
                // Released after the next updater took its place, so no Start runs a third one
                // in between.
                Interlocked.Decrement(ref mWorkingCount);
            }
        }

        /// <summary>
        /// 下载清单文件索引
        /// </summary>
        private void downloaderIndex()
        {
            //取得下载清单文件列表
            mIsDownloadIndexsOK = false;
            mIndexFiles.Clear();

            foreach (var name in mIndexNames)
            {
                var file = mFileSystem.ReadIndex(name);
                if (file == null)
                {
                    mIndexFiles.Add(downloadIndexFile(name));
                }
                else
                {
                    mIndexFiles.Add(file);
                }
            }
            
            // Set only after every index is in place. An exception above leaves it false, so run
            // fails once this thread has ended.
            mIsDownloadIndexsOK = true;
        }

        /// <summary>
        /// 线程启动服务信息
        /// </summary>
        private void downloader()
        {
            try
            {
                // TryTake hands each worker to exactly one thread.
                while ( mDownloadThreadRunFlag && mWaittingWorkers.TryTake(out var worker))
                {
                    worker.Run();
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                mLog.Error("[Updater_Thread] EXCEPTION:" + ex.Message);
            }
            finally
            {
                // The lock serializes the decrements from threads that exit at the same time.
                lock (mRunningThreadCountLock)
                {
                    --mRunningThreadCount;
                }
            }
        }

        private Worker getWorker(string relativePath)
        {
            // Every worker uses this updater's ResServer.
            var worker  =  mFileSystem.GetWorker(relativePath);
            worker.ResServer = ResServer;
            return worker;
        }

        /// <summary>
        /// 启动下载线程
        /// </summary>
        private void startDownLoadThreads()
        {
            stopDownLoadThreads();

            mDownloadThreadRunFlag = true;
            // The count is set before any thread starts, so the wait in run cannot see 0 before
            // the threads begin.
            mRunningThreadCount = MaxParallel;
            for(int index = 0;index < MaxParallel;index++)
            {
                Thread thread = new Thread(downloader);
                thread.Start();
                mDownloadThreadList.Add(thread);
            }
        }

        /// <summary>
        /// 启动结束下载线程
        /// </summary>
        private void stopDownLoadThreads()
        {
            // Clears the flag so running threads exit after their current worker. The threads are
            // not joined here; each lowers mRunningThreadCount as it exits.
            if(mDownloadThreadList.Count > 0)
            {
                mDownloadThreadRunFlag = false;
                // The threads keep running unjoined. Clearing the list only drops their handles,
                // so Dump no longer lists them.
                mDownloadThreadList.Clear();
            }
        }

        /// <summary>
        /// run ends once mUpdateThread is no longer its thread, after the download threads have
        /// finished their current worker. Both it and the index thread are waited for, so that
        /// no State is set after Stop and a new run does not share their fields.
        /// </summary>
        private void stopUpdaterThread()
        {
            // Captured before the field is cleared, so Join waits on the right thread.
            var thread = mUpdateThread;
            if (mUpdateThread != null)
            {
                mUpdateThread = null;
            }
            stopDownLoadThreads();
            thread?.Join();
            mIndexThread?.Join();
        }

        public string ResServer
        {
            get
            {
                // Read from AppConfig on first access unless a value was set.
                if (mResServer == null)
                {
                    mResServer = AppConfigManager.Get<AppConfig>().res_server;
                }
                return mResServer;
            }
            set
            {
                mResServer = value;
            }
        }

        public bool StrictMode { get; set; }

        public bool Silent { get; set; }

    }
}
