using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// This script test the ability of the Pool to wait for particles to stop playing and be safe for despawn.
/// This script will repedately spawn the ParticleSystem prefab that is attached to this script into the pool
/// specified.
/// </summary>
public class ParticleWaitTest : MonoBehaviour
{
    public string particlesPoolName;                    // Name of the pool where the particles are cached.

    public ParticleSystem particleSystemPrefab;         // The prefab of the ParticleSystems to spawn.

    public float spawnInterval = 0.25f;                 // Delay between spawning in seconds.


    IEnumerator Start()
    {
        // Get a named pool. The other thing you can do is assign a SpawnPool in the inspector, just like Poolmanager does, and skip this step:
        SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];

        // Assign a reference to the prefab and its initial xform once, since every spawn below uses the same prefab.
        ParticleSystem prefab = particleSystemPrefab;
        // Captured once, so moving the prefab after Start does not move later spawns.
        Vector3 prefabXform = particleSystemPrefab.transform.position;
        Quaternion prefabRot = particleSystemPrefab.transform.rotation;

        // One cycle spawns three instances: wait spawnInterval, spawn and wait until its particles
        // die, spawn one despawned after 2 s, wait 2 s, spawn again.
        for ( ; ; )
        {
            // If you want ParticleSystems to wait for the last particle to diminish before despawning,
            // (like a bubble plume that continues to spout bubbles after the cause has passed) at spawn time
            // check ParticleSystem.IsAlive(), which will return true if any particles are alive. Then you can
            // wait until you expect the last particle to die before despawning.

            // Wait to spawn
            yield return new WaitForSeconds(spawnInterval);

            // Get a reference to spawned Particles.
            // Note that we know the spawned instance will be ParticleSystem because the prefab on the spawn
            // call was known to be ParticleSystem type.
            ParticleSystem emitter = particlesPool.Spawn(prefab, prefabXform, prefabRot);

            // Wait for each new Particles' particles to diminish to 0 particles.
            // If you were really doing something for keeps, you could look at the settings on the in order to infer the
            // max time left to live, but this is just a test.
            while (emitter.IsAlive(true))
            {
                // Checked only every 3 s; if the emitter is alive right after spawning, a default
                // cycle lasts at least 0.25 + 3 + 2 = 5.25 s.
                yield return new WaitForSeconds(3f);
            }


            // Spawn another instance from the same prefab and despawn it after a delay.
            ParticleSystem inst = particlesPool.Spawn(prefab, prefabXform, prefabRot);
            // Returned to the pool after 2 s whether or not its particles have finished.
            particlesPool.Despawn(inst.transform, 2f);

            // Wait for the next spawn time.
            yield return new WaitForSeconds(2f);

            particlesPool.Spawn(prefab, prefabXform, prefabRot);
        }
    }
}
