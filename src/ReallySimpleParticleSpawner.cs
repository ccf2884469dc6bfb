/*
 * Starts an endless coroutine that spawns prefab from a named pool at this object's position and
 * rotation. It then waits spawnInterval seconds before the next spawn.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
/// <summary>
/// Really simple particle spawner. A classic 1 script demo.
/// </summary>
public class ReallySimpleParticleSpawner : MonoBehaviour
{
    public string poolName;
    public ParticleSystem prefab;
    public float spawnInterval = 1.0f;


    void Start()
    {
        StartCoroutine( ParticleSpawner() );
    }


    IEnumerator ParticleSpawner()
    {
        while (true)
        {
            // The pool is looked up by poolName on every pass, so poolName must name a pool that
            // exists at spawn time.
            PoolManager.Pools[ poolName ].Spawn( prefab, transform.position, transform.rotation);

            yield return new WaitForSeconds( spawnInterval );
        }
    }

}
