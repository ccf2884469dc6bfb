/*
 * Drives one skill button on the battle screen. Every frame it greys the button out or lights it
 * up by comparing the shared spirit count with this skill's cost. While a thunder target is being
 * aimed, it also moves the shared targeting effect to the pointer. Each button handler checks the
 * cost, takes the spirit and casts through GameManager. Thunder is split into a press that starts
 * aiming and a release that pays and strikes at the pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSkill : MonoBehaviour
{
    #region Propertise
    public GameObject effectCanActive;
    /// <summary>
    /// Spirit cost of this skill.
    /// </summary>
    public int numberSpirit;
    public Image image;
    #endregion

    #region Private Variable
    Vector3 mPositionSkill;
    Vector3 mPositionEffectSkill;
    int mIndexSkill;
    bool mIsSetSpecEffect;
    bool mIsThunderStorm;
    bool mIsHeal;
    bool mIsCanActive;
    #endregion

    #region Button Function
    private void Update()
    {

        // The ready state is set once, when the spirit first reaches the cost; the greyed branch
        // runs every frame while the spirit stays below it.
        if( GameManager.Instance.spiritNumber >= numberSpirit && !mIsCanActive )
        {
            mIsCanActive = true;
            image.color = Color.white;
            effectCanActive.SetActive( true );
        }
        else if( GameManager.Instance.spiritNumber < numberSpirit )
        {
            image.color = GameManager.Instance.colorNotEnoughMana;
            mIsCanActive = false;
            effectCanActive.SetActive( false );
        }

        if( mIsSetSpecEffect )
        {
            // The pointer's screen position becomes a world point with z flattened to 0, so the
            // effect stays on the 2D play plane.
            mPositionEffectSkill = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            mPositionEffectSkill.z = 0;
            GameManager.Instance.effectSkillSpecific.transform.position = mPositionEffectSkill;
        }
    }

    public void ButtonThunderUp()
    {
        // The cost is checked again on release, because spirit may have changed while aiming; no
        // spirit is spent on the press.
        if( GameManager.Instance.spiritNumber >= numberSpirit )
        {
            GameManager.Instance.AddSpirit( -numberSpirit );
            // Stops Update from moving the targeting effect before it is hidden.
            mIsSetSpecEffect = false;
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive( false );
            mPositionSkill = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            GameManager.Instance.SkillThunder( mPositionSkill );
            GameManager.Instance.cameraControl.SetSkillUp();
        }
    }

    public void ButtonThunderDown()
    {
        if( GameManager.Instance.spiritNumber >= numberSpirit )
        {
            // Starts aiming: Update moves the effect with the pointer until the matching release.
            mIsSetSpecEffect = true;
            GameManager.Instance.effectSkillSpecific.gameObject.transform.position = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive( true );
            GameManager.Instance.cameraControl.isUseSkill = true;
            UIManager.Instance.panelMainGame.panelControl.ButtonThunderDown();
            GameManager.Instance.cameraControl.SetSkillclick();
        }
    }

    /// <summary>
    /// Berserk and Freeze need no target, so they pay and cast straight away.
    /// </summary>
    public void ButtonBerserkUp()
    {
        if( GameManager.Instance.spiritNumber >= numberSpirit )
        {
            GameManager.Instance.AddSpirit( -numberSpirit );
            GameManager.Instance.SkillBerserk();
        }
    }

    public void ButtonFreeze()
    {
        if( GameManager.Instance.spiritNumber >= numberSpirit )
        {
            GameManager.Instance.AddSpirit( -numberSpirit );
            GameManager.Instance.SkillFreeze();
        }
    }

    /// <summary>
    /// Pays, hides any aiming effect and heals at the pointer, the same steps as ButtonHealUp.
    /// </summary>
    public void ButtonHeal()
    {
        if( GameManager.Instance.spiritNumber >= numberSpirit )
        {
            GameManager.Instance.AddSpirit( -numberSpirit );
            mIsSetSpecEffect = false;
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive( false );
            mPositionSkill = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            GameManager.Instance.HealSkill( mPositionSkill );
            GameManager.Instance.cameraControl.SetSkillUp();
        }
    }

    public void ButtonHealUp()
    {
        if( GameManager.Instance.spiritNumber >= numberSpirit )
        {
            GameManager.Instance.AddSpirit( -numberSpirit );
            mIsSetSpecEffect = false;
            GameManager.Instance.effectSkillSpecific.gameObject.SetActive( false );
            mPositionSkill = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            GameManager.Instance.HealSkill( mPositionSkill );
            GameManager.Instance.cameraControl.SetSkillUp();
        }
    }
    #endregion
}
