/*
 * Fades a UI hierarchy by calling, for each direct child, either a nested PanelAnim (recursively)
 * or that child's UIObjectMove. The callback goes only to the first animated component found in
 * child order, so it fires at most once per call. Children with neither component are skipped.
 * With no animated children, the callback is never passed on.
 */
using DG.Tweening;
using UnityEngine;

public class PanelAnim : MonoBehaviour {

    private UIObjectMove mUIMove;
    private PanelAnim mPanelAnim;
    private GameConfig.FadeInCallBack fadeInCallBack;
    private GameConfig.FadeInCallBack fadeOutCallBack;

    /// <summary>
    /// Reset at the start of every call, so the callback is handed out once per fade.
    /// </summary>
    private bool isCallBack;

    public void FadeOut(TweenCallback callBack = null)
    {
        isCallBack = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            // A nested PanelAnim receives the callback itself, so it may finally run on a deeper
            // descendant.
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if (mPanelAnim != null)
            {
                if (!isCallBack) {
                    mPanelAnim.FadeOut(callBack);
                    isCallBack = true;
                } else {
                    mPanelAnim.FadeOut();
                }
            }
            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                if (!isCallBack) {
                    // If one child has both components, its PanelAnim has already taken the
                    // callback, and this fade runs without one.
                    mUIMove.FadeOut(false, callBack);
                    isCallBack = true;
                } else {
                    mUIMove.FadeOut(false);
                }
            }
        }
    }

    public void FadeIn(TweenCallback callBack = null)
    {
        isCallBack = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            mPanelAnim = transform.GetChild(i).GetComponent<PanelAnim>();
            if (mPanelAnim != null)
            {
                if (!isCallBack) {
                    mPanelAnim.FadeIn(callBack);
                    isCallBack = true;
                } else {
                    mPanelAnim.FadeIn();
                }
            }
            mUIMove = transform.GetChild(i).GetComponent<UIObjectMove>();
            if (mUIMove != null)
            {
                if (!isCallBack) {
                    isCallBack = true;
                    mUIMove.FadeIn(false, callBack);
                } else {
                    mUIMove.FadeIn(false);
                }
            }
        }
    }
}
