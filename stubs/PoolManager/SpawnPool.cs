// Stand-in for PathologicalGames.SpawnPool (PoolManager): spawns prefab instances under its transform and keeps
// despawned ones for reuse.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private readonly Dictionary<string, Transform> mPrefabs = new Dictionary<string, Transform>();
        private readonly Dictionary<Transform, Transform> mPrefabOf = new Dictionary<Transform, Transform>();
        private readonly Dictionary<Transform, List<Transform>> mDespawned = new Dictionary<Transform, List<Transform>>();
        private readonly List<Transform> mSpawned = new List<Transform>();

        private void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) {
                poolName = name;
            }
            PoolManager.Pools.Add(this);
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        // Stub-own: registers a prefab under its name (the host's part of the pool's inspector setup).
        public void AddPrefab(Transform prefab)
        {
            mPrefabs[prefab.name] = prefab;
        }

        public Transform Spawn(string prefabName)
        {
            Transform prefab;
            if (!mPrefabs.TryGetValue(prefabName, out prefab)) {
                throw new KeyNotFoundException("SpawnPool '" + poolName + "' has no prefab named '" + prefabName + "'.");
            }
            return Spawn(prefab);
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (!mPrefabs.ContainsValue(prefab)) {
                AddPrefab(prefab);
            }
            Transform inst = null;
            List<Transform> despawned;
            if (mDespawned.TryGetValue(prefab, out despawned)) {
                while (inst == null && despawned.Count > 0) {
                    inst = despawned[0];
                    despawned.RemoveAt(0);
                }
            }
            if (inst == null) {
                inst = (Transform)Instantiate(prefab, transform);
                mPrefabOf[inst] = prefab;
            }
            inst.position = pos;
            inst.rotation = rot;
            mSpawned.Add(inst);
            inst.gameObject.SetActive(true);
            inst.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        // The instance plays and returns to the pool once its particles are gone.
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            ParticleSystem inst = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
            inst.Play(true);
            StartCoroutine(DespawnWhenDead(inst));
            return inst;
        }

        // The instance plays and returns to the pool once it stops playing.
        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
        {
            AudioSource inst = Spawn(prefab.transform, pos, rot).GetComponent<AudioSource>();
            inst.Play();
            StartCoroutine(DespawnWhenSilent(inst));
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!IsSpawned(instance)) {
                Debug.Log("SpawnPool '" + poolName + "': " + instance.name + " was not spawned by this pool.");
                return;
            }
            mSpawned.Remove(instance);
            instance.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            Transform prefab = mPrefabOf[instance];
            if (!mDespawned.ContainsKey(prefab)) {
                mDespawned[prefab] = new List<Transform>();
            }
            mDespawned[prefab].Add(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfter(instance, seconds));
        }

        public bool IsSpawned(Transform instance)
        {
            return mSpawned.Contains(instance);
        }

        private IEnumerator DespawnAfter(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance)) {
                Despawn(instance);
            }
        }

        private IEnumerator DespawnWhenDead(ParticleSystem inst)
        {
            yield return null;
            while (IsSpawned(inst.transform) && inst.IsAlive(true)) {
                yield return null;
            }
            if (IsSpawned(inst.transform)) {
                Despawn(inst.transform);
            }
        }

        private IEnumerator DespawnWhenSilent(AudioSource inst)
        {
            yield return null;
            while (IsSpawned(inst.transform) && inst.isPlaying) {
                yield return null;
            }
            if (IsSpawned(inst.transform)) {
                Despawn(inst.transform);
            }
        }
    }
}
