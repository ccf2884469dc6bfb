// Stand-in for DG.Tweening.DOTweenModuleUI (DOTween UI module): fades of UI graphics and anchored moves.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, p => {
                Color c = target.color;
                c.a = start + (endValue - start) * p;
                target.color = c;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 start = target.anchoredPosition;
            return new Tweener(target, duration, p => {
                Vector2 v = start + (endValue - start) * p;
                if (snapping) {
                    v = new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
                }
                target.anchoredPosition = v;
            });
        }
    }
}
