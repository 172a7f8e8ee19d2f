/*
 * Buffers JSON messages from the hall and delivers them, in arrival order, to the Lua function
 * FenraliaHall_FromHall on an SDK table. Messages that arrive before Init stay queued and are
 * flushed when Init runs; after Clear, they queue again until the next Init. Instance is set in
 * Awake, so it is null until the component has woken.
 */
using Blaze;
using Blaze.Logging;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace Fenralia.Hall
{
    public class HallListener : MonoBehaviour
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(HallListener));

        private readonly Queue<string> mPendingMessages = new Queue<string>();
        private LuaFunction mProgressAction;
        private LuaTable mSdkInterface;

        public static HallListener Instance { get; private set; }

        public void Clear()
        {
            mSdkInterface = null;
            mProgressAction = null;
        }

        public void FromHall(string json)
        {
            mLogger.Debug("[HallListener]FromHall -> " + json);
            mPendingMessages.Enqueue(json);
            // Without an SDK table there is no handler yet, so the message stays queued.
            if (mSdkInterface == null)
                return;
            perform();
        }

        public void Init(LuaTable sdkInterface)
        {
            mSdkInterface = sdkInterface;
            mProgressAction = mSdkInterface.Get<LuaFunction>("FenraliaHall_FromHall");
            perform();
        }

        private void Awake()
        {
            Instance = this;
        }

        private void perform()
        {
            while (mPendingMessages.Count > 0)
            {
                var msg = mPendingMessages.Dequeue();
                try
                {
                    // The SDK table is passed as the first argument, as in a Lua method call. A
                    // message that throws is logged and dropped so that later messages still run.
                    mProgressAction.Call(mSdkInterface, msg);
                }
                catch (Exception ex)
                {
                    mLogger.ErrorFormat(
                        "[HallListener]处理协议异常 msg={0} error={1} stack={2}",
                        msg,
                        ex.Message,
                        ex.StackTrace
                    );
                }
            }
        }
    }
}
