/*
 * Lets a Lua table act as an Animator StateMachineBehaviour. Initialize requires the module at
 * LuaFilePath and calls its new() to get an instance table. It then stores this behaviour in that
 * table, binds the table to a FunctionCache, calls the table's Awake and subscribes to the Lua
 * module's Reloading event. Each Unity callback is forwarded by name through the cache; the
 * shorter overloads pass a default AnimatorControllerPlayable, so each Lua handler gets the same
 * arguments whichever overload Unity calls. A reload or OnDestroy disposes the table and clears
 * the cache, so a later Initialize creates a new instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Animations;
using XLua;

namespace Blaze.LuaExtensions
{
    public class LuaStateMachineBehaviour : StateMachineBehaviour
    {
        [HideInInspector]
        public List<LuaFieldPair> Fields = new List<LuaFieldPair>();

        /// <summary>
        /// Module name passed to LuaModule.Require; that module must return a table holding a new
        /// function.
        /// </summary>
        public  string LuaFilePath = string.Empty;
        /// <summary>
        /// The instance table returned by new(); it is null before Initialize and after a reload or
        /// OnDestroy.
        /// </summary>
        public LuaTable LuaTable { get; private set; }

        /// <summary>
        /// Virtual, so a subclass can supply a Lua module other than the Bootstrap one.
        /// </summary>
        protected virtual ILuaModule LuaModule => Bootstrap.Instance.LuaModule;

        private readonly Dictionary<string, LuaFieldPair> mFields = new Dictionary<string, LuaFieldPair>();

        private readonly FunctionCache mFunctionCache = new FunctionCache();

        /// <summary>
        /// True between a successful Initialize and the next reload or OnDestroy. It guards against
        /// repeated setup and a second Reloading subscription.
        /// </summary>
        private bool mIsInitialized;

        public bool Initialize()
        {
            // Repeat calls return true without calling Awake again.
            if (mIsInitialized) {
                return true;
            }

            // Each failure below logs its reason and returns false with mIsInitialized still
            // false, so a later call tries again from the start.
            if (LuaTable == null) {
                var table = LuaModule.Require(LuaFilePath);
                if (table == null) {
                    Debug.LogError("Lua table not found -> " + LuaFilePath);
                    return false;
                }

                var constructor = table.Get<LuaFunction>("new");
                if (constructor == null) {
                    Debug.LogError(LuaFilePath + ".new() function required");
                    return false;
                }

                // new() is called with no arguments and must return the instance table.
                LuaTable = constructor.Func<LuaTable>();
                if (LuaTable == null) {
                    Debug.LogError(LuaFilePath + " Invalid new() function");
                    return false;
                }
            }

            // The table must be bound before the Awake call, so the cache looks functions up on
            // this table.
            mFunctionCache.LuaTable = LuaTable;
            // Gives the Lua side access to this C# behaviour through the table's behaviour field.
            LuaTable.Set("behaviour", this);

            mFunctionCache.Action("Awake");

            // Subscribed once per successful initialization; onReloadingLua removes it again.
            LuaModule.Reloading += onReloadingLua;

            mIsInitialized = true;
            return true;
        }

        private void onReloadingLua()
        {
            // Unsubscribing comes first, so the handler is detached even when nothing was
            // initialized.
            LuaModule.Reloading -= onReloadingLua;
            // With nothing initialized there is no table to release, for example on OnDestroy
            // after a failed Initialize.
            if (!mIsInitialized) {
                return;
            }

            if (LuaTable != null) {
                LuaTable.Dispose();
                LuaTable = null;
            }

            // The cached functions belong to the old env too; Initialize binds the new table.
            mFunctionCache.OnPut();
            // Cleared so that a later Initialize rebuilds the table instead of returning early.
            mIsInitialized = false;
        }

        protected void OnDestroy()
        {
            // Releases the table and the Reloading handler, as a reload does.
            onReloadingLua();
        }


        protected void Awake()
        {
            // The boolean result is dropped here; failures are reported only by the logging inside
            // Initialize.
            Initialize();
        }

        protected void OnDisable()
        {
            mFunctionCache.Action("OnDisable");
        }

        protected void OnEnable()
        {
            mFunctionCache.Action("OnEnable");
        }

        public override void OnStateEnter(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex)
        {
            // Unity's three-argument overload; the default controller keeps the Lua OnStateEnter
            // at four arguments either way.
            mFunctionCache.Action("OnStateEnter", animator, stateInfo, layerIndex, default(AnimatorControllerPlayable));
        }
        public override void OnStateEnter(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex,
        AnimatorControllerPlayable          controller)
        {
            mFunctionCache.Action("OnStateEnter", animator, stateInfo, layerIndex, controller);
        }
        public override void OnStateExit(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex)
        {
            mFunctionCache.Action("OnStateExit", animator, stateInfo, layerIndex, default(AnimatorControllerPlayable));
        }
        public override void OnStateExit(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex,
        AnimatorControllerPlayable          controller)
        {
            mFunctionCache.Action("OnStateExit", animator, stateInfo, layerIndex, controller);
        }
        public override void OnStateIK(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex)
        {
            mFunctionCache.Action("OnStateIK", animator, stateInfo, layerIndex, default(AnimatorControllerPlayable));
        }
        public override void OnStateIK(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex,
        AnimatorControllerPlayable          controller)
        {
            mFunctionCache.Action("OnStateIK", animator, stateInfo, layerIndex, controller);
        }
        public override void OnStateMachineEnter(
        Animator                            animator,
        int                                 stateMachinePathHash)
        {
            // Machine-level callbacks pass the path hash instead of state info and layer, so the
            // Lua side gets three arguments.
            mFunctionCache.Action("OnStateMachineEnter", animator, stateMachinePathHash, default(AnimatorControllerPlayable));
        }
        public override void OnStateMachineEnter(
        Animator                            animator,
        int                                 stateMachinePathHash,
        AnimatorControllerPlayable          controller)
        {
            mFunctionCache.Action("OnStateMachineEnter", animator, stateMachinePathHash, controller);
        }
        public override void OnStateMachineExit(
        Animator                            animator,
        int                                 stateMachinePathHash)
        {
            mFunctionCache.Action("OnStateMachineExit", animator, stateMachinePathHash, default(AnimatorControllerPlayable));
        }
        public override void OnStateMachineExit(
        Animator                            animator,
        int                                 stateMachinePathHash,
        AnimatorControllerPlayable          controller)
        {
            mFunctionCache.Action("OnStateMachineExit", animator, stateMachinePathHash, controller);
        }
        public override void OnStateMove(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex)
        {
            mFunctionCache.Action("OnStateMove", animator, stateInfo, layerIndex, default(AnimatorControllerPlayable));
        }
        public override void OnStateMove(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex,
        AnimatorControllerPlayable          controller)
        {
            mFunctionCache.Action("OnStateMove", animator, stateInfo, layerIndex, controller);
        }
        public override void OnStateUpdate(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex)
        {
            mFunctionCache.Action("OnStateUpdate", animator, stateInfo, layerIndex, default(AnimatorControllerPlayable));
        }
        public override void OnStateUpdate(
        Animator                            animator,
        AnimatorStateInfo                   stateInfo,
        int                                 layerIndex,
        AnimatorControllerPlayable          controller)
        {
            mFunctionCache.Action("OnStateUpdate", animator, stateInfo, layerIndex, controller);
        }
    }
}
