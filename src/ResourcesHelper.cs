/*
 * Finds prefabs by name: GroupHolder indexes its list into a dictionary in Init, while
 * PrefabHolder scans its list on every lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ResourcesHelper
{
    /// <summary>
    /// Prefabs looked up by name; Init must run before the indexer.
    /// </summary>
    [Serializable]
    public class GroupHolder
    {
        public List<GameObject> Prefabs = new List<GameObject>();

        private Dictionary<string, GameObject> _byName;

        public void Init()
        {
            _byName = new Dictionary<string, GameObject>();
            foreach (var prefab in Prefabs)
            {
                // When two prefabs share a name, the later one wins.
                _byName[prefab.name] = prefab;
            }
        }

        public GameObject this[string name]
        {
            // Throws when Init has not run or when the name is missing.
            get { return _byName[name]; }
        }
    }

    public class PrefabHolder : MonoBehaviour
    {
        public List<GameObject> Prefabs = new List<GameObject>();

        public GameObject GetPrefab(string name)
        {
            // Gives the first match, or null when no prefab has that name.
            return Prefabs.Find(p => p.name == name);
        }
    }
}
