// Stand-in for DG.Tweening.Tweener (DOTween): a tween that moves one value from its start to its end.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly Action<float> mSetter;

        // setter receives the eased position; it holds the start value read at creation.
        internal Tweener(UnityEngine.Object target, float duration, Action<float> setter) : base(target, duration)
        {
            mSetter = setter;
        }

        internal override void Apply(float easedPosition)
        {
            mSetter(easedPosition);
        }
    }
}
