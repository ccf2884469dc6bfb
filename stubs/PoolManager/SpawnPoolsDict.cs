// Stand-in for PathologicalGames.SpawnPoolsDict (PoolManager): the pools by name and the delegates waiting for a pool.
using System.Collections.Generic;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        public delegate void OnCreatedDelegate(SpawnPool pool);

        private readonly Dictionary<string, SpawnPool> mPools = new Dictionary<string, SpawnPool>();
        private readonly Dictionary<string, OnCreatedDelegate> mOnCreated = new Dictionary<string, OnCreatedDelegate>();

        public SpawnPool this[string key]
        {
            get {
                SpawnPool pool;
                if (!mPools.TryGetValue(key, out pool)) {
                    throw new KeyNotFoundException("A SpawnPool named '" + key + "' is not in PoolManager.Pools.");
                }
                return pool;
            }
        }

        public bool ContainsKey(string poolName)
        {
            return mPools.ContainsKey(poolName);
        }

        public bool TryGetValue(string poolName, out SpawnPool pool)
        {
            return mPools.TryGetValue(poolName, out pool);
        }

        public void Add(SpawnPool pool)
        {
            mPools[pool.poolName] = pool;
            OnCreatedDelegate waiting;
            if (mOnCreated.TryGetValue(pool.poolName, out waiting)) {
                mOnCreated.Remove(pool.poolName);
                waiting(pool);
            }
        }

        public bool Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (mPools.TryGetValue(pool.poolName, out current) && current == pool) {
                return mPools.Remove(pool.poolName);
            }
            return false;
        }

        // Runs at once when the pool exists, else once when it is created.
        public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate)
        {
            SpawnPool pool;
            if (mPools.TryGetValue(poolName, out pool)) {
                createdDelegate(pool);
                return;
            }
            OnCreatedDelegate waiting;
            mOnCreated.TryGetValue(poolName, out waiting);
            mOnCreated[poolName] = waiting + createdDelegate;
        }

        internal void Clear()
        {
            mPools.Clear();
            mOnCreated.Clear();
        }
    }
}
