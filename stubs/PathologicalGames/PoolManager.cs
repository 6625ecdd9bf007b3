// Stand-in for PathologicalGames' PoolManager: named pools of prefab instances that are reused
// instead of made and destroyed each time.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool
    {
        /// <summary>The prefabs this pool spawns, by name.</summary>
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        private readonly Dictionary<Transform, string> despawned = new Dictionary<Transform, string>();

        /// <summary>
        /// Reuses a despawned instance of the prefab or instantiates it, then places and activates
        /// it and sends it OnSpawned.
        /// </summary>
        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation)
        {
            Transform instance = null;
            foreach (KeyValuePair<Transform, string> pair in despawned)
            {
                if (pair.Value == prefabName && pair.Key) { instance = pair.Key; break; }
            }
            if (instance != null)
            {
                despawned.Remove(instance);
            }
            else
            {
                instance = ((GameObject) Object.Instantiate(prefabs[prefabName].gameObject)).transform;
            }
            instance.position = position;
            instance.rotation = rotation;
            instance.gameObject.SetActive(true);
            Engine.Send(instance.gameObject, "OnSpawned", null, false);
            return instance;
        }

        /// <summary>Sends OnDespawned and deactivates the instance, which waits for the next Spawn.</summary>
        public void Despawn(Transform instance)
        {
            Engine.Send(instance.gameObject, "OnDespawned", null, false);
            instance.gameObject.SetActive(false);
            despawned[instance] = instance.name;
        }
    }
}
