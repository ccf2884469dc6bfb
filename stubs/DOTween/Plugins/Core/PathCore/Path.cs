// Stand-in for DG.Tweening.Plugins.Core.PathCore.Path (DOTween): src only imports this namespace (Heal.cs);
// this holds the waypoints a path tween would follow, and no path tween uses it.
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public Vector3[] wps;

        public Path(Vector3[] waypoints)
        {
            wps = waypoints;
        }
    }
}
