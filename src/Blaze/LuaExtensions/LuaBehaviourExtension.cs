/*
 * Extension methods that add or find LuaBehaviour components on a GameObject and return their Lua
 * tables, initializing a behaviour whose table is still null. When an object has several
 * LuaBehaviours, a scriptPath picks the first one whose LuaFilePath equals it. A null path takes
 * the first one.
 */
using UnityEngine;
using XLua;

namespace Blaze.LuaExtensions
{
    public static class LuaBehaviourExtension
    {
        public static LuaBehaviour AddLuaBehaviour(this GameObject obj, string scriptPath = null)
        {
            var lb = obj.AddComponent<LuaBehaviour>();
            lb.LuaFilePath = scriptPath;
            // Initialize runs here once the path is set. With a null scriptPath it fails, and
            // LuaTable stays null.
            lb.Initialize();
            return lb;
        }

        public static LuaTable AddLuaTable(this GameObject obj, string scriptPath = null)
        {
            var lb = obj.AddLuaBehaviour(scriptPath);
            // Null when the script fails to load.
            return lb.LuaTable;
        }

        public static LuaBehaviour GetLuaBehaviour(this GameObject obj, string scriptPath = null)
        {
            var lbs = obj.GetComponents<LuaBehaviour>();
            foreach (var lb in lbs)
            {
                if (scriptPath == null || lb.LuaFilePath == scriptPath)
                {
                    return lb;
                }
            }

            return null;
        }

        public static LuaTable GetLuaTable(this GameObject obj, string scriptPath = null)
        {
            if (scriptPath == null)
            {
                var lb = obj.GetComponent<LuaBehaviour>();
                if (lb == null) return null;
                if (lb.LuaTable == null)
                {
                    lb.Initialize();
                }

                return lb.LuaTable;
            }

            var lbs = obj.GetComponents<LuaBehaviour>();
            foreach (var lb in lbs)
            {
                if (lb.LuaFilePath == scriptPath)
                {
                    if (lb.LuaTable == null)
                    {
                        lb.Initialize();
                    }

                    return lb.LuaTable;
                }
            }

            return null;
        }
    }
}
