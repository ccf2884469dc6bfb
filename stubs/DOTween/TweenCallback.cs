// Stand-in for DG.Tweening.TweenCallback (DOTween): the callback a tween calls when it completes.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
