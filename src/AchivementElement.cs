/*
 * Fills one achievement row in the achievement panel and pays out its gold bonus when claimed.
 * Init must run first, because it loads the achievement's saved state, picks the row's look from
 * the unlocked and claimed flags, and keeps the achievement and bonus for ButtonClaimClick.
 * Claiming adds the gold, replays the shared gold effect at this row, refreshes the panel's coin
 * text and greys the button out.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivementElement : MonoBehaviour
{
    #region Propertise
    public Sprite[] arrSpriteBtnClaim;
    public Text txtName;
    public Text txtValueBonus;
    public GameObject buttonClaim;
    public Image spriteAvatar;
    #endregion
    #region Private Variable
    private int valueBonus;
    /// <summary>
    /// Set by Init and used by ButtonClaimClick to mark the achievement claimed.
    /// </summary>
    private Achievement achivement;
    #endregion

    #region Init
    public void Init( Achievement achivement )
    {
        // Loads the stored unlocked and claimed flags before they are read below.
        achivement.LoadValue();
        this.valueBonus = achivement.bonus;
        txtName.text = achivement.name;
        txtValueBonus.text = valueBonus + "";
        this.achivement = achivement;
        // Only an unlocked, unclaimed achievement gets an active button; a locked one shows
        // avatar[1], and a claimed one keeps the button disabled but goes back to avatar[0].
        if( achivement.unclocked && !achivement.claimed )
        {
            spriteAvatar.sprite = achivement.avatar[0];
            buttonClaim.GetComponent<Image>().sprite = arrSpriteBtnClaim[0];
            buttonClaim.GetComponent<Button>().interactable = true;
        }
        else
        {
            spriteAvatar.sprite = achivement.avatar[1];
            buttonClaim.GetComponent<Image>().sprite = arrSpriteBtnClaim[1];
            buttonClaim.GetComponent<Button>().interactable = false;
            if( achivement.claimed )
            {
                spriteAvatar.sprite = achivement.avatar[0];
            }
        }
        this.transform.localScale = Vector3.one;
    }
    #endregion
    #region ButtonFucntion
    public void ButtonClaimClick()
    {
        GameManager.Instance.AddGold( valueBonus );
        // Turning the effect off and then on restarts it at the row's position even if it is still
        // playing.
        GameManager.Instance.claimGoldEffect.transform.position = this.transform.position;
        GameManager.Instance.claimGoldEffect.SetActive( false );
        GameManager.Instance.claimGoldEffect.SetActive( true );
        UIManager.Instance.panelAchievement.txtCoin.text = GameManager.Instance.gold + "";
        achivement.SetClaimd();
        buttonClaim.GetComponent<Image>().sprite = arrSpriteBtnClaim[1];
        buttonClaim.GetComponent<Button>().interactable = false;
        SoundManager.Instance.PlaySfx( SoundType.UpgradeSucces );
    }
    #endregion
}
