// Stand-in for PathologicalGames.PoolManager (PoolManager): the spawn pools by name; cleared on EngineLoop.ResetState.
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager()
        {
            EngineLoop.ResetState += Pools.Clear;
        }
    }
}
