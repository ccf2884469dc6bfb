using UnityEngine;
using PathologicalGames;


/// <summary>
/// An example of using <see cref="SpawnPoolsDict.OnCreatedDelegate"/>. The delegate is called once the
/// named pool has been created. It must take a single <see cref="PathologicalGames.SpawnPool"/> argument
/// per the <see cref="SpawnPoolsDict.OnCreatedDelegate"/> signature.
/// 
/// This example will cause a log entry once the "Audio" pool is created. The console will read:
/// Delegate ran for pool Audio
/// </summary>
public class OnCreatedDelegateExample : MonoBehaviour
{
    void Awake()
    {
        // Keyed by pool name, so the string must match the pool's poolName; RunMe then receives
        // that pool.
        PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe);
    }

    public void RunMe(SpawnPool pool)
    {
        Debug.Log("Delegate ran for pool " + pool.poolName);
    }
}
