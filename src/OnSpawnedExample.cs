using UnityEngine;
using PathologicalGames;

/// <summary>
/// This script will run an <see cref="OnSpawned"/> event and <see cref="OnDespawned"/> event. Simple
/// add this script to a GameObject being spawned and despawned from a pool.
/// </summary>
public class OnSpawnedExample : MonoBehaviour
{

    /// <summary>
    /// Invoked by name rather than through an interface, so renaming either method means it is no
    /// longer called.
    /// </summary>
    void OnSpawned(SpawnPool pool)
    {
        Debug.Log(string.Format("OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.",
            name, pool.poolName));
    }


    void OnDespawned(SpawnPool pool)
    {
        Debug.Log(string.Format("OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.",
            name, pool.poolName));
    }
}
