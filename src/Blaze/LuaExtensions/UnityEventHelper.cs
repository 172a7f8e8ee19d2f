/*
 * A MonoBehaviour that forwards Unity's per-frame and application lifecycle callbacks to functions
 * taken from a Lua table. Initialize must be called to fetch the delegates. Before that, and after
 * OnDestroy clears them, every callback does nothing, since a null delegate is skipped by the
 * null-conditional invoke.
 */
using System;
using UnityEngine;
using XLua;

namespace Blaze.LuaExtensions
{
    /// <summary>
    /// Unity全局生命周期事件帮助器，使Lua中有机会在Update等函数被调用，
    /// 这样的话就可以在Lua中用coroutine进行异步操作了。
    /// </summary>
    public class UnityEventHelper : MonoBehaviour
    {
        public void Initialize(LuaTable table)
        {
            // Update receives scaled and then unscaled delta time, so Lua can keep timing while
            // Time.timeScale is zero.
            mUpdate         = table.Get<Action<float, float>>("Update");
            mLateUpdate     = table.Get<Action>              ("LateUpdate");
            mFixedUpdate    = table.Get<Action<float>>       ("FixedUpdate");
            mOnApplicationFocus  = table.Get<Action<bool>>("OnApplicationFocus");
            mOnApplicationPause  = table.Get<Action<bool>>("OnApplicationPause");
            mOnApplicationQuit   = table.Get<Action>      ("OnApplicationQuit");
        }

        private Action<float>          mFixedUpdate;
        private Action                 mLateUpdate;
        private Action<bool>           mOnApplicationFocus;
        private Action<bool>           mOnApplicationPause;
        private Action                 mOnApplicationQuit;
        private Action<float, float>   mUpdate;

        private void cleanup()
        {
            // Dropping the delegates releases this component's references to the Lua functions
            // when it is destroyed.
            mFixedUpdate    = null;
            mLateUpdate     = null;
            mOnApplicationFocus  = null;
            mOnApplicationPause  = null;
            mOnApplicationQuit   = null;
            mUpdate         = null;
        }

        private void FixedUpdate()
        {
            // Passes the fixed time step, not the frame delta.
            mFixedUpdate?.Invoke(Time.fixedDeltaTime);
        }

        private void LateUpdate()
        {
            mLateUpdate?.Invoke();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            mOnApplicationFocus?.Invoke(hasFocus);
        }

        private void OnApplicationPause(bool isPause)
        {
            mOnApplicationPause?.Invoke(isPause);
        }

        private void OnApplicationQuit()
        {
            mOnApplicationQuit?.Invoke();
        }

        private void OnDestroy()
        {
            cleanup();
        }

        private void Update()
        {
            mUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
