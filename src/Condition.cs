/*
 * A serializable rule that tests an achievement property's value against activationValue using
 * GreaterThan, LessThan or Equals. Any other mode returns false.
 */
using UnityEngine;
[System.Serializable]
public class Condition 
{
    public PropertyType type;
    public ActivationMode activationMode;
    public int activationValue;


    public Condition() {
    }

    public bool IsActive()
    {
        var prop = AchievementManager.Instance.GetProperty(type);
        
        int value = prop.value;
        bool result = false;
        switch (activationMode)
        {
            case ActivationMode.GreaterThan:
                result = value > activationValue;
                break;
            case ActivationMode.LessThan:
                result = value < activationValue;
                break;
            case ActivationMode.Equals:
                result = value == activationValue;
                break;
            default:
                break;
        }
        return result;
    }
}
