/*
 * Base component for SDK bridges. Init takes a handler function and a config table from a Lua
 * table. Subclasses then report events to Lua through SendToGame, and each event is tagged with
 * the subclass's ProviderName. The object survives scene loads and stays hidden, and OnDestroy
 * gives subclasses a cleanup hook before the Lua references are dropped.
 */
using System;
using UnityEngine;
using XLua;

namespace Blaze
{
    public abstract class SdkWrapperBase : MonoBehaviour
    {
        /// <summary>
        /// 供子类调用消息给lua
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="args"></param>
        public void SendToGame(string eventName, object args = null)
        {
            // The Lua handler receives the provider name, event name and payload. Init must have
            // found the handler first, and the call is passed to MainThreadFiber.Execute rather
            // than made here.
            MainThreadFiber.Execute(() => { mHandler.Action<string, string, object>(ProviderName, eventName, args); });
        }

        protected abstract string ProviderName { get; }
        protected LuaTable Config { get; private set; }

        public void Init(LuaTable sdk)
        {
            mHandler = sdk.Get<LuaFunction>("from_sdk_wrapper");
            // Without the handler, Config stays unset and OnInit is not called.
            if (mHandler == null)
            {
                Debug.LogError("找不到事件处理方法：from_sdk_wrapper");
                return;
            }

            Config = sdk.Get<LuaTable>("config");
            OnInit();
        }

        protected virtual void OnDispose()
        {
        }

        protected virtual void OnInit()
        {
        }

        private void Awake()
        {
            //持久化
            DontDestroyOnLoad(gameObject);
            //隐藏
            hideFlags = HideFlags.HideAndDontSave;
        }

        private void OnDestroy()
        {
            // OnDispose runs before the references are cleared, so subclasses can still read
            // Config in it.
            OnDispose();

            mHandler = null;
            Config = null;
        }

        private LuaFunction mHandler;
    }
}
