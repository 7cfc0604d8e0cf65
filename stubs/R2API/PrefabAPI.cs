// Stand-in for R2API's PrefabAPI.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace R2API
{
    public static class PrefabAPI
    {
        private static readonly Dictionary<string, GameObject> registered = new Dictionary<string, GameObject>();

        // The copy is a prefab: kept out of the scene, with no lifecycle, until someone
        // instantiates it.
        public static GameObject InstantiateClone(GameObject original, string name, bool registerNetwork)
        {
            GameObject clone = Object.ClonePrefab(original);
            clone.name = name;
            if (registerNetwork)
            {
                RegisterNetworkPrefab(clone);
            }
            return clone;
        }

        private static void RegisterNetworkPrefab(GameObject prefab)
        {
            if (registered.ContainsKey(prefab.name))
            {
                Debug.LogError("PrefabAPI: a network prefab named " + prefab.name + " is already registered; this one is not");
                return;
            }
            // Spawning over the network needs an identity on the root.
            if (!prefab.GetComponent<NetworkIdentity>())
            {
                prefab.AddComponent<NetworkIdentity>();
            }
            registered.Add(prefab.name, prefab);
        }
    }
}
