/*
 * Holds a serialized list of named field pairs on a GameObject and lets Lua read them by name as
 * booleans, numbers, strings, Unity objects, components or Lua tables. Every getter first looks
 * the name up with a linear scan of Fields, so when names repeat, the first pair with a matching
 * key wins. Object lookups either return the stored object directly or fetch a requested component
 * type from the stored GameObject. The table getter goes through the component lookup, initializes
 * the LuaBehaviour it finds, then hands back that component's table.
 */
using UnityEngine;
using Blaze;
using System.Collections.Generic;
using XLua;
using UnityEngine.UI;
using Blaze.LuaExtensions;

[LuaCallCSharp(XLua.GenFlag.No)]
public class LuaData : MonoBehaviour, ISerializationCallbackReceiver
{
    /// <summary>
    /// Unity serializes this list but hides it from the default inspector; every getter treats a
    /// null list as having no fields.
    /// </summary>
    [HideInInspector]
    public List<LuaFieldPair> Fields = new List<LuaFieldPair>();

    public void OnAfterDeserialize()
    {

    }
    public void OnBeforeSerialize()
    {

    }

    /// <summary>
    /// Linear search returning the first pair whose K equals name; on a miss the out value is a
    /// default LuaFieldPair and the result is false.
    /// </summary>
    bool TryGetValue(string name, out LuaFieldPair pair)
    {
        for (int i = 0; i < Fields.Count; ++i)
        {
            if (Fields[i].K == name)
            {
                pair = Fields[i];
                return true;
            }
        }
        pair = new LuaFieldPair();
        return false;
    }

    /// <summary>
    /// Reads the pair's V2 as a flag, so any nonzero value is true; a missing list or name gives
    /// false.
    /// </summary>
    public bool GetBooleanField(string fieldName)
    {
        if (Fields == null)
        {
            return false;
        }
        LuaFieldPair pair;
        if(!TryGetValue(fieldName, out pair))
        {
            return false;
        }

        return pair.V2 != 0;
    }

    /// <summary>
    /// Only the first extra argument is used, as a component type name. Without it, with
    /// "GameObject", or when the pair is an Asset, the stored object is returned as is. Otherwise
    /// the stored object is cast to GameObject and the named component is looked up on it; a failed
    /// lookup is logged and returns null.
    /// </summary>
    public UnityEngine.Object GetField(string fieldName, params string[] args)
    {
        if (Fields == null)
        {
            return null;
        }

        string type = null;
        if (args != null && args.Length != 0)
        {
            type = args[0];
        }

        LuaFieldPair pair;
        if(!TryGetValue(fieldName, out pair))
        {
            return null;
        }
        
        if (type == null || type == "GameObject" || pair.T == LuaFieldType.Asset)
            return pair.V;
        if (pair.V == null)
        {
            return null;
        }
        var comp = (pair.V as GameObject).GetComponent(type);
        if (comp == null)
        {
            Debug.LogError(string.Format("Can't find component {0} on {1}", args[0], fieldName), pair.V);
        }

        return comp;
    }

    public bool HasField(string fieldName)
    {
        if (Fields == null)
        {
            return false;
        }

        for (int i = 0; i < Fields.Count; ++i)
        {
            if (Fields[i].K == fieldName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the string overload, every failure here is logged with the owning GameObject's name.
    /// An Asset pair is returned only if its runtime type is the requested type or derives from it;
    /// any other pair is treated as a GameObject and the requested component is fetched from it.
    /// </summary>
    public UnityEngine.Object GetField(string fieldName, System.Type type)
    {
        if (Fields == null)
        {
            Debug.LogError("No Fields : GameObjectName : " + this.gameObject.name);
            return null;
        }

        var pair = new LuaFieldPair();

        if(!TryGetValue(fieldName, out pair))
        {
            Debug.LogError("Can not got field : " + fieldName + " GameObjectName : " + this.gameObject.name);
            return null;
        }

        if (pair.V == null)
        {
            Debug.LogError("field no value : " + fieldName + " GameObjectName : " + this.gameObject.name);
            return null;
        }

        if (pair.T == LuaFieldType.Asset)
        {
            if (pair.V.GetType().IsSubclassOf(type) || pair.V.GetType() == type)
            {
                return pair.V;
            }
            else
            {
                Debug.LogError("field no value : " + fieldName + " GameObjectName : " + this.gameObject.name
                    + "The Type Is Error  Can not Convert To Type : " + type.ToString() + "Is :"
                    + pair.V.GetType().ToString());
                return null;
            }
        }

        var comp = ((GameObject)pair.V).GetComponent(type);
        if (comp == null)
        {
            Debug.LogError(string.Format("Can't find component {0} on {1} gameobjectName {2} ", type.Name, fieldName, gameObject.name));
        }

        return comp;
    }

    /// <summary>
    /// Calls Initialize on the found LuaBehaviour before reading LuaTable, so the caller gets a
    /// ready table; a missing field or component gives null.
    /// </summary>
    public LuaTable GetTableField(string fieldName)
    {
        LuaBehaviour lua = (LuaBehaviour)GetField(fieldName, "LuaBehaviour");
        if (lua == null)
        {
            return null;
        }
        lua.Initialize();
        return lua.LuaTable;
    }

    /// <summary>
    /// Returns the pair's V2, or 0 when the list or name is missing, so a stored zero and an absent
    /// field look the same.
    /// </summary>
    public float GetNumberField(string fieldName)
    {
        if (Fields == null)
        {
            return 0f;
        }

        LuaFieldPair pair;

        if(!TryGetValue(fieldName, out pair))
        {
            return 0f;
        }

        return pair.V2;
    }

    /// <summary>
    /// Returns the pair's V1, or null when the list or name is missing.
    /// </summary>
    public string GetStringField(string fieldName)
    {
        if (Fields == null)
        {
            return null;
        }

        LuaFieldPair pair;

        if(!TryGetValue(fieldName, out pair))
        {
            return null;
        }

        return pair.V1;
    }
}
