/*
 * Controls one slot in the army selection bar, which holds a chosen army type or is locked until
 * bought. A click always clears the slot; if the slot is locked, it also opens the unlock question
 * panel, which calls UnLock back to charge the price and add one to the slot count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonArmyIsSelected : MonoBehaviour
{
    public Image sprite;
    public TYPE_ARMY type;
    public Image spriteLock;
    /// <summary>
    /// True while the slot still has to be bought; the lock image is shown only then.
    /// </summary>
    public bool isUnLock;
    public int price;

    public void Init( bool isUnlock )
    {
        isUnLock = isUnlock;
        spriteLock.gameObject.SetActive( isUnLock );
    }

    public void SetSprite( Sprite sprite, TYPE_ARMY type )
    {
        this.sprite.sprite = sprite;
        this.type = type;
    }

    public void ButtonClick()
    {
        SoundManager.Instance.PlaySfx( SoundType.Click );
        // Clears the slot back to the empty marker and default sprite, whether or not it is
        // locked.
        this.type = TYPE_ARMY.NULL;
        this.sprite.sprite = UIManager.Instance.panelSelectArmy.spriteButtonSelectDefault;
        if( isUnLock )
        {
            UIManager.Instance.panelSelectArmy.panelQuestionUnlock.Init( price, this );
        }
    }

    public void UnLock()
    {
        if( GameManager.Instance.gold >= price )
        {
            // Raises the number of usable slots and saves it under "Slot_Army" before charging the
            // price.
            GameManager.Instance.slotArmyInGame++;
            PlayerPrefs.SetInt( "Slot_Army", GameManager.Instance.slotArmyInGame );
            GameManager.Instance.AddGold( -price );
            Init( false );
        }
        else
        {
            UIManager.Instance.panelQuest.Init( "Not enough gold!!! Do you want to watch ADS to get 1000 coin?", true );
        }
    }
}
