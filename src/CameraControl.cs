using UnityEngine;

/// <summary>
/// The battle camera; isUseSkill is true while a skill is being aimed.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public bool isUseSkill;

    public void SetSkillclick()
    {
        isUseSkill = true;
    }

    public void SetSkillUp()
    {
        isUseSkill = false;
    }
}
