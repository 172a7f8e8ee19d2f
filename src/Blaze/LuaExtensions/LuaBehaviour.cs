/*
 * Binds a GameObject to a Lua object built from a script. Initialize requires LuaFilePath through
 * the Lua module and calls the script's new() to get LuaTable. It sets transform, gameObject and
 * behaviour on that table and can inject the serialized Fields. After that, Unity lifecycle
 * messages and the scroll and animation callbacks go to Lua functions of the same name through a
 * pooled FunctionCache. Fields are also rebuilt into a name lookup after each deserialize, and the
 * Get...Field methods read that lookup. OnDestroy calls the Lua OnDestroy, returns the cache to
 * the pool and disposes LuaTable.
 */
using System;
using System.Collections.Generic;
using Blaze.Pooling;
using UnityEngine;
using XLua;

namespace Blaze.LuaExtensions
{
    public class LuaBehaviour : MonoBehaviour, ISerializationCallbackReceiver
    {
        [HideInInspector]
        public List<LuaFieldPair> Fields = new List<LuaFieldPair>();
        public string LuaFilePath = string.Empty;

        [HideInInspector]
        public bool AutoInject;

        /// <summary>
        /// Filled only in OnAfterDeserialize, so entries added to Fields at runtime are not seen by
        /// the Get...Field methods.
        /// </summary>
        private readonly Dictionary<string, LuaFieldPair> mFields = new Dictionary<string, LuaFieldPair>();

        /// <summary>
        /// Static, so every LuaBehaviour draws its cache from one pool. Each instance takes one in
        /// a successful Initialize and returns it in OnDestroy.
        /// </summary>
        private static readonly PoolableObjectPool<FunctionCache> mFunctionCachePool = new PoolableObjectPool<FunctionCache>();
        
        /// <summary>
        /// 滚动列表Lua端传递的Cell内容数据
        /// </summary>
        public void OnScrollCellContent(object content)
        {
            // The scroll callbacks initialize on demand, and the call is dropped if the script
            // cannot load.
            if (!Initialize()) return;
            mFunctionCache.Action("OnScrollCellContent", content);
        }

        /// <summary>
        /// 滚动列表Lua端传递的Cell索引数据
        /// </summary>
        public void OnScrollCellIndex(int index)
        {
            if (!Initialize()) return;
            mFunctionCache.Action("OnScrollCellIndex", index);
        }

        /// <summary>
        /// 滚动列表Lua端通知返回
        /// </summary>
        public void OnScrollCellReturn()
        {
            if (!Initialize()) return;
            mFunctionCache.Action("OnScrollCellReturn");
        }
        
        private FunctionCache mFunctionCache;
        private bool mIsInitialized;

        public LuaTable LuaTable { get; private set; }

        /// <summary>
        /// Virtual. Initialize and OnDestroy read it each time, and OnDestroy allows it to be null.
        /// </summary>
        protected virtual ILuaModule LuaModule => Bootstrap.Instance.LuaModule;

        public void OnAfterDeserialize()
        {
            mFields.Clear();
            for (int i = 0; i < Fields.Count; i++)
            {
                // Add throws ArgumentException when two entries share the same K.
                mFields.Add(Fields[i].K, Fields[i]);
            }
        }

        public void OnBeforeSerialize()
        {
        }

        /// <summary>
        /// Uses only the first LuaBehaviour on obj. Returns null when there is none or when its
        /// script fails to load.
        /// </summary>
        public static LuaTable GetTable(GameObject obj)
        {
            LuaBehaviour lb = obj.GetComponent<LuaBehaviour>();
            if (lb == null) return null;
            if (lb.LuaTable == null)
            {
                lb.Initialize();
            }

            return lb.LuaTable;
        }

        /// <summary>
        /// Returns true when the Lua object is ready. Returns false when LuaFilePath is empty, or
        /// when the module, its new() or the result of new() is missing, and each of these three
        /// logs an error.
        /// </summary>
        public bool Initialize()
        {
            if (mIsInitialized) return true;
            // AddLuaBehaviour sets the path after AddComponent, whose OnEnable comes here first.
            if (LuaTable == null && string.IsNullOrEmpty(LuaFilePath)) return false;
            if (LuaTable == null)
            {
                // new() is called on the module table with no arguments, and the behaviour keeps
                // the object it returns rather than the module table itself.
                LuaTable table = LuaModule.Require(LuaFilePath);
                if (table == null)
                {
                    Debug.LogError("Lua table not found -> " + LuaFilePath);
                    return false;
                }

                LuaFunction ctor = table.Get<LuaFunction>("new");
                if (ctor == null)
                {
                    Debug.LogError(LuaFilePath + ".new() function required");
                    return false;
                }

                LuaTable = ctor.Func<LuaTable>();
                if (LuaTable == null)
                {
                    Debug.LogError(LuaFilePath + " Invalid new() function");
                    return false;
                }
            }

            // Set once loaded, so a failed load is tried again, and before the fields are injected,
            // so a cycle of LuaTable fields pointing back at this behaviour returns here instead of
            // recursing.
            mIsInitialized = true;
            mFunctionCache = mFunctionCachePool.Get();
            mFunctionCache.LuaTable = LuaTable;
            // These three keys are set before injection, so a serialized field with the same K
            // overwrites them.
            LuaTable.Set("transform", transform);
            LuaTable.Set("gameObject", gameObject);
            LuaTable.Set("behaviour", this);

            if (AutoInject)
                injectFields();
            // Awake runs after injection, so the Lua Awake can read the injected fields.
            mFunctionCache.Action("Awake");
            //当物体active状态不变更物体时
            if (gameObject.activeInHierarchy)
                mFunctionCache.Action("OnEnable");

            // Subscribed once per successful initialization. onReloadingLua and OnDestroy remove
            // the subscription.
            LuaModule.Reloading += onReloadingLua;
            return true;
        }
        
        public void LuaAnimationEvent(string eventContent)
        {
            if (!Initialize()) return;
            // Checked after Initialize, so an empty event still loads the script before the
            // exception is thrown.
            if (string.IsNullOrEmpty(eventContent))
            {
                throw new ArgumentException(nameof(eventContent));
            }

            // For example "hit,2" becomes ["hit", "2"]. The values stay strings, and spaces around
            // the commas are kept.
            string[] split = eventContent.Split(',');
            mFunctionCache.Action("OnAnimationEvent", split);
        }

        private void injectFields()
        {
            // Reads Fields in list order. A T value with no case here is skipped.
            foreach (LuaFieldPair pair in Fields)
            {
                switch (pair.T)
                {
                    case LuaFieldType.GameObject:
                        LuaTable.Set(pair.K, pair.V);
                        break;
                    case LuaFieldType.String:
                        LuaTable.Set(pair.K, pair.V1);
                        break;
                    case LuaFieldType.Number:
                        LuaTable.Set(pair.K, pair.V2);
                        break;
                    case LuaFieldType.Boolean:
                        // Booleans are stored in V2: 0 gives false, and any other value, for
                        // example 1 or -0.5, gives true.
                        LuaTable.Set(pair.K, pair.V2 == 0 ? false : true);
                        break;
                    case LuaFieldType.LuaTable:
                        // V must hold a LuaBehaviour. It is initialized first so its LuaTable
                        // exists; if its script fails to load, the key is set to null.
                        var behaviour = (LuaBehaviour)pair.V;
                        behaviour.Initialize();
                        LuaTable.Set(pair.K, behaviour.LuaTable);
                        break;
                    case LuaFieldType.Component:
                        LuaTable.Set(pair.K, pair.V);
                        break;
                    case LuaFieldType.Asset:
                        LuaTable.Set(pair.K, pair.V);
                        break;
                }
            }
        }

        private void onReloadingLua()
        {
            // On a Lua reload the whole GameObject is destroyed instead of its table being
            // reloaded, and OnDestroy then runs the Lua OnDestroy.
            LuaModule.Reloading -= onReloadingLua;
            Destroy(gameObject);
        }

        public bool GetBooleanField(string fieldName)
        {
            if (Fields == null) return default;

            if (!mFields.TryGetValue(fieldName, out LuaFieldPair pair))
                return default;
            // Same rule as boolean injection: any non-zero V2 is true, and a missing field is
            // false.
            return pair.V2 == 0 ? false : true;
        }

        public UnityEngine.Object GetField(string fieldName, params string[] args)
        {
            if (Fields == null) return null;

            string componentName = null;
            // Only args[0] is used as the component name. Further arguments are ignored.
            if (args != null && args.Length > 0)
            {
                componentName = args[0];
            }

            if (!mFields.TryGetValue(fieldName, out LuaFieldPair pair))
                return null;

            // An asset is returned as it is; otherwise a component name needs V to hold a GameObject.
            if (componentName == null || pair.T == LuaFieldType.Asset)
                return pair.V;

            if (pair.V == null) return null;
            // V must be a GameObject here, because any other non-asset object makes this cast
            // throw.
            Component result = ((GameObject)pair.V).GetComponent(componentName);
            if (result == null)
            {
                Debug.LogError(string.Format("Can't find component {0} on {1}", args[0], fieldName), pair.V);
            }

            return result;
        }

        public UnityEngine.Object GetField(string fieldName, Type type)
        {
            if (Fields == null) return null;

            if (!mFields.TryGetValue(fieldName, out LuaFieldPair pair))
                return null;
            if (pair.V == null) return null;
            if (pair.T == LuaFieldType.Asset)
            {
                // Matches the exact type or a subclass. An interface type never matches, because
                // IsSubclassOf is false for interfaces.
                if (pair.V.GetType().IsSubclassOf(type) || pair.V.GetType() == type)
                {
                    return pair.V;
                }
                else
                {
                    Debug.LogError("field no value : " + fieldName + " GameObjectName : " + gameObject.name + "The Type Is Error  Can not Convert To Type : " + type.ToString() + "Is :" + pair.V.GetType().ToString());
                    return null;
                }
            }
            
            // As in the overload above, V must be a GameObject for this cast.
            Component result = ((GameObject)pair.V).GetComponent(type);
            if (result == null)
            {
                Debug.LogError(string.Format("Can't find component {0} on {1}", type.Name, fieldName), pair.V);
            }

            return result;
        }

        public LuaTable GetTableField(string fieldName)
        {
            // Null unless the field holds a GameObject that carries a LuaBehaviour.
            LuaBehaviour lb = (LuaBehaviour)GetField(fieldName, "LuaBehaviour");
            if (lb == null) return null;
            lb.Initialize();
            return lb.LuaTable;
        }

        public float GetNumberField(string fieldName)
        {
            if (Fields == null) return default;
            if (!mFields.TryGetValue(fieldName, out LuaFieldPair pair))
                return default;

            // A missing field returns 0, the same as a stored 0.
            return pair.V2;
        }

        public string GetStringField(string fieldName)
        {
            if (Fields == null) return null;
            if (!mFields.TryGetValue(fieldName, out LuaFieldPair pair))
                return null;
            return pair.V1;
        }

        protected void Start()
        {
            if (!Initialize()) return;
            // The Lua Awake and OnEnable already ran inside Initialize, so Start comes after them.
            if (gameObject.activeInHierarchy)
                mFunctionCache.Action("Start");
        }

        protected void Update()
        {
            // There is no Initialize here because Unity calls OnEnable, which initializes, before
            // the first Update; the cache is null while the script fails to load.
            mFunctionCache?.Action("Update");
        }

        protected void LateUpdate()
        {
            mFunctionCache?.Action("LateUpdate");
        }

        protected void FixedUpdate()
        {
            mFunctionCache?.Action("FixedUpdate");
        }

        protected void OnEnable()
        {

            // On the first enable, Initialize itself calls the Lua OnEnable while the object is
            // active, so it is not called a second time here. Later enables forward it directly.
            if (!mIsInitialized)
            {
                Initialize();
            }
            else
            {
                mFunctionCache.Action("OnEnable");
            }
        }

        protected void OnDisable()
        {
            // Initializes if needed, so disabling a never-initialized behaviour loads its script
            // and runs Awake before OnDisable.
            if (!Initialize()) return;
            mFunctionCache.Action("OnDisable");
        }

        protected void OnDestroy()
        {
            // Nothing is taken from the pool or subscribed until initialization succeeds, so there
            // is nothing to release.
            if (!mIsInitialized) return;
            mFunctionCache.Action("OnDestroy");
            // The cache goes back to the pool only after the last Lua call through it.
            mFunctionCachePool.Put(mFunctionCache);
            LuaTable?.Dispose();
            // A GameLuaBehaviour's module is gone once its game is disposed.
            var module = LuaModule;
            if (module != null) module.Reloading -= onReloadingLua;
            // Reset, so a second OnDestroy returns early.
            mIsInitialized = false;
        }
    }
}
