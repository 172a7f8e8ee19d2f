/*
 * Engine contract: IUpdatable objects are registered and unregistered through it, and coroutines
 * are started on it, each returning a Unity Coroutine handle.
 */
using System.Collections;
using UnityEngine;

namespace Blaze
{
    public interface IGameEngine
    {
        #region 帧更新 Updatable

        void RegisterUpdatable( IUpdatable updatable );

        void UnregisterUpdatable( IUpdatable updatable );

        #endregion

        /// <summary>
        /// 开启一个运行在 GameEngine 的协程
        /// </summary>
        Coroutine StartCoroutine( IEnumerator coroutine );
    }

    public interface IUpdatable
    {
        void Update();
    }
}
