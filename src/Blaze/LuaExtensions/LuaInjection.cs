/*
 * Holds serialized Fields and writes them into any Lua table passed to Inject, using the same type
 * rules as the injection in LuaBehaviour. Each entry sets table[K] from V, V1 or V2, as T selects.
 * Entries are applied in list order, so a later entry with the same K overwrites an earlier one. A
 * null table throws before anything is written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace Blaze.LuaExtensions
{
    public class LuaInjection : MonoBehaviour
    {
        [HideInInspector]
        public List<LuaFieldPair> Fields = new List<LuaFieldPair>();

        public void Inject(LuaTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            foreach (LuaFieldPair pair in Fields)
            {
                switch (pair.T)
                {
                    case LuaFieldType.GameObject:
                        table.Set(pair.K, pair.V);
                        break;
                    case LuaFieldType.String:
                        table.Set(pair.K, pair.V1);
                        break;
                    case LuaFieldType.Number:
                        table.Set(pair.K, pair.V2);
                        break;
                    case LuaFieldType.Boolean:
                        table.Set(pair.K, pair.V2 == 0 ? false : true);
                        break;
                    case LuaFieldType.LuaTable:
                        // V must be a LuaBehaviour. It is initialized first, and if its script
                        // fails to load, the key is set to null.
                        var behaviour = (LuaBehaviour)pair.V;
                        behaviour.Initialize();
                        table.Set(pair.K, behaviour.LuaTable);
                        break;
                    case LuaFieldType.Component:
                        table.Set(pair.K, pair.V);
                        break;
                    case LuaFieldType.Asset:
                        table.Set(pair.K, pair.V);
                        break;
                }
            }
        }
    }
}
