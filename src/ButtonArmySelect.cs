/*
 * Puts this button's army type into the selection bar. A type is added only once, into the first
 * empty slot among the first slotArmyInGame slots. For example, with 3 usable slots holding type
 * A, empty and empty, picking type B fills slot 1, and picking type A again does nothing.
 */
using UnityEngine;

public class ButtonArmySelect : MonoBehaviour
{
    public TYPE_ARMY type;

    public void ButtonClick()
    {
        SoundManager.Instance.PlaySfx( SoundType.Click );
        if( CheckAvailid() == false )
        {
            return;
        }
        // If every usable slot is already filled, the loop ends without placing the type.
        for( int i = 0; i < GameManager.Instance.slotArmyInGame; i++ )
        {
            if( UIManager.Instance.panelSelectArmy.arrayButtonArmyIsSelected[i].type == TYPE_ARMY.NULL )
            {
                UIManager.Instance.panelSelectArmy.arrayButtonArmyIsSelected[i].SetSprite( GameManager.Instance.arraySpritePerLevelArmy[(int)type].icon, type );
                return;
            }
        }
    }

    /// <summary>
    /// Returns false when any usable slot already holds this type, which blocks duplicates.
    /// </summary>
    public bool CheckAvailid()
    {
        for( int i = 0; i < GameManager.Instance.slotArmyInGame; i++ )
        {
            if( UIManager.Instance.panelSelectArmy.arrayButtonArmyIsSelected[i].type == type )
            {
                return false;
            }
        }
        return true;
    }
}
