// Stand-in for DG.Tweening.Core.TweenManager (DOTween): the running tweens, advanced on EngineLoop.FrameUpdate.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core.Easing;

namespace DG.Tweening.Core
{
    public static class TweenManager
    {
        private static readonly List<Tween> mTweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.ResetState += mTweens.Clear;
        }

        internal static void Add(Tween t)
        {
            mTweens.Add(t);
        }

        private static void Update(float deltaTime)
        {
            foreach (Tween t in mTweens.ToArray()) {
                if (!mTweens.Contains(t)) {
                    continue;
                }
                // A destroyed target stops its tween silently.
                if (t.target == null) {
                    mTweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                if (t.elapsed < t.duration) {
                    t.Apply(EaseManager.Evaluate(t.easeType, t.elapsed, t.duration));
                    continue;
                }
                t.Apply(1f);
                mTweens.Remove(t);
                if (t.onComplete != null) {
                    t.onComplete();
                }
            }
        }
    }
}
