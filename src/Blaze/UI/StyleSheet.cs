/*
 * Asset that maps string keys to Style entries through two parallel lists: a key's index in _keys
 * selects the Style at that index in _styles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Blaze.UI
{
    [Serializable]
    public class StyleSheet : ScriptableObject
    {
        [SerializeField]
        public StyleSheet   Parent;
        [SerializeField]
        private List<string> _keys    = new List<string>();
        [SerializeField]
        private List<Style> _styles = new List<Style>();

        public Style GetStyle(string key, bool searchParent = true)
        {
            // With duplicate keys, IndexOf returns the first match.
            var idx = _keys.IndexOf(key);
            if (idx < 0)
            {
                if (searchParent && Parent != null)
                {
                    // The nested call uses the default searchParent, so lookup climbs the Parent
                    // chain and returns null if no sheet has the key.
                    return Parent.GetStyle(key);
                }
                return null;
            }
            else
                return _styles[idx];
        }
    }
}
