using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the thunder and heal skills. Each one costs numberSpirit spirit once a cast: heal on
/// press, thunder on release.
/// </summary>
public class PanelControl : MonoBehaviour {

    public bool mIsSetSpecEffect;
    public bool isSkillHeal;
    public bool isSkillThunder;
    public int numberSpirit;
    public Vector3 mPositionSkill;

    int mIndexSkill;

    /// <summary>
    /// Releases whichever skill was armed by a press; heal takes priority if both flags are set.
    /// </summary>
    public void ButtonSkillUp() {
        if (isSkillHeal) {
            Debug.Log("Heal up");
            ButtonHealUp();
            isSkillHeal = false;
        } else if (isSkillThunder) {
            Debug.Log("Storm up");
            ButtonThunderUp();
            isSkillThunder = false;
        }
    }

    public void ButtonThunderUp()
    {
        // The press only aims, so the release is where spirit is checked and spent.
        if (GameManager.Instance.spiritNumber >= numberSpirit)
        {
            GameManager.Instance.AddSpirit(-numberSpirit);
            isSkillThunder = false;
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive(false);
            // The skill lands at the pointer's world position on release.
            mPositionSkill = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameManager.Instance.SkillThunder(mPositionSkill);
        }
    }

    public void ButtonHealUp() {
        if (GameManager.Instance.spiritNumber >= numberSpirit) {
            GameManager.Instance.AddSpirit(-numberSpirit);
            mIsSetSpecEffect = false;
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive(false);
            mPositionSkill = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameManager.Instance.HealSkill(mPositionSkill);
        }
    }

    public void ButtonThunderDown()
    {
        if (GameManager.Instance.spiritNumber >= numberSpirit) {
            isSkillThunder = true;
            mIsSetSpecEffect = true;
            mIndexSkill = 0;
            // The aim effect is placed at the pointer when the button is pressed.
            GameManager.Instance.effectSkillSpecific.gameObject.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Heal takes effect on press and arms nothing, so the release does not cast it again.
    /// </summary>
    public void ButtonHeal() {
        if (GameManager.Instance.spiritNumber >= numberSpirit) {
            GameManager.Instance.AddSpirit(-numberSpirit);
            mIndexSkill = 1;
            mPositionSkill = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameManager.Instance.HealSkill(mPositionSkill);
            mIsSetSpecEffect = false;
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive(false);
        }
    }
}
