/*
 * Scrolls the skill list up and down in fixed steps, with step kept between 0 and 2, and fills in
 * every skill entry on Init. The target position is kept in mLastPos and not read back from the
 * panel, so a click during a running tween moves on from the last target.
 */
using UnityEngine;
using DG.Tweening;

public class PanelSkillInfo : MonoBehaviour
{
    public float stepY;
    public RectTransform panelSkill;
    public SkillInfoElement[] arrSkillInfo;

    /// <summary>
    /// Current scroll step, from 0 at the start position up to 2.
    /// </summary>
    private int step = 0;
    private Vector3 mLastPos = Vector3.zero;

    private void Start()
    {
        // The scroll position starts from the panel's layout position when the scene begins.
        mLastPos = panelSkill.anchoredPosition;
    }

    public void BtnTop()
    {
        if( step <= 0 )
        {
            return;
        }
        step--;
        mLastPos.y -= stepY;
        panelSkill.DOAnchorPos( mLastPos, 1f, false );
    }

    /// <summary>
    /// For example, with stepY 200, two clicks raise y by 400 over one second each, and a third
    /// click is ignored.
    /// </summary>
    public void BtnBottom()
    {
        if( step >= 2 )
        {
            return;
        }
        step++;
        mLastPos.y += stepY;
        panelSkill.DOAnchorPos( mLastPos, 1f, false );
    }

    public void Init()
    {
        for( int i = 0; i < arrSkillInfo.Length; i++ )
        {
            arrSkillInfo[i].Init();
        }
    }
}
