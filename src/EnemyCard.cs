/*
 * Shows one enemy on the level info card: its level text and its avatar, which DOTween fades to
 * full opacity over one second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class EnemyCard : MonoBehaviour
{
    #region Propertise
    public Text txtLevel;
    public Image avatar;
    #endregion
    #region Init
    public void Init( Sprite avatar, int level )
    {
        txtLevel.text = "LEVEL " + level;
        this.avatar.sprite = avatar;
        this.avatar.DOFade( 1f, 1f );
    }
    #endregion
}
