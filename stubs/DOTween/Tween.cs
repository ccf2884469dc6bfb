// Stand-in for DG.Tweening.Tween (DOTween): a running tween, moved by TweenManager on each frame.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal readonly UnityEngine.Object target;
        internal readonly float duration;
        internal float elapsed;
        internal Ease easeType = Ease.OutQuad;
        internal TweenCallback onComplete;

        protected Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenManager.Add(this);
        }

        // Sets the tweened value at the eased position (0 = start value, 1 = end value).
        internal abstract void Apply(float easedPosition);
    }
}
