/*
 * Shows one skill's damage, soul cost and description for its current level, using the skill's
 * enum value as the index into the skill data list.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillInfoElement : MonoBehaviour
{
    public Text txtDamageValue;
    public Text txtSoulValue;
    public SkillType type;
    public Text txtSkillDescription;

    public void Init()
    {
        SkillInfo info = GameManager.Instance.dataSkill.lstSkillInfo[(int)type].GetLevelInfo();
        // Damage text changes only when damage is above zero, so skills with no damage keep
        // whatever text the label already had.
        if( info.damage > 0 )
        {
            txtDamageValue.text = info.damage + "";
        }
        txtSoulValue.text = info.soulValue + "";
        txtSkillDescription.text = info.description;
    }
}
