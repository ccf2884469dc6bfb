// Stand-in for DG.Tweening.Ease (DOTween): the ease curves the stand-in evaluates (see EaseManager).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        InOutQuad,
        InOutElastic,
        OutFlash
    }
}
