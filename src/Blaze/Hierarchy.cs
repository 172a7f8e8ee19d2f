using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Blaze
{
    public class Hierarchy
    {

        static readonly char[] Seperator = new[] { '/' };

        static readonly Dictionary<string, Transform> Cache = new Dictionary<string, Transform>();

        /// <summary>
        /// Finds or creates the object at a slash-separated path, creating missing ancestors
        /// recursively. Example: "UI/Root" creates Root and parents it under Get("UI"). Results are
        /// cached by the exact key, so "UI/Root" and "/UI/Root" are separate entries. A cached
        /// object that was destroyed, e.g. by a scene change, is found or created again.
        /// </summary>
        public static Transform Get(string key)
        {
            Transform result;
            if (Cache.TryGetValue(key, out result) && result)
            {
                return result;
            }
            GameObject gameObject = GameObject.Find(key);
            if (gameObject)
            {
                result = gameObject.transform;
                Cache[key] = result;
                return result;
            }
            // A key with no name between its slashes leaves array empty, and Last() throws.
            var array = key.Split(Seperator, StringSplitOptions.RemoveEmptyEntries);
            result = new GameObject(array.Last()).transform;
            Cache[key] = result;
            if (array.Length == 1)
            {
                return result;
            }
            result.parent = Get(string.Join("/", array, 0, array.Length - 1));
            return result;
        }

    }
}
