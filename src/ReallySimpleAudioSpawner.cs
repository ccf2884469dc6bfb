using UnityEngine;
using System.Collections;
using PathologicalGames;
/// <summary>
/// Really simple audio spawner. A classic 1 script demo. Attach to a SpawnPool.
/// </summary>
public class ReallySimpleAudioSpawner : MonoBehaviour
{
    public AudioSource prefab;  // The audio prefab need not be edited in any why.
    public float spawnInterval = 2.0f;

    private SpawnPool pool;


    void Start()
    {
        // This must sit on the same GameObject as a SpawnPool; otherwise pool stays null and the
        // first Spawn call throws.
        pool = GetComponent<SpawnPool>();

        StartCoroutine( Spawner() );
    }


    IEnumerator Spawner()
    {
        while (true)
        {
            AudioSource inst = pool.Spawn(prefab, transform.position, transform.rotation);

            // Have some fun with the sound.
            inst.pitch = Random.Range(0.7f, 1.4f);

            yield return new WaitForSeconds( spawnInterval );
        }
    }

}
