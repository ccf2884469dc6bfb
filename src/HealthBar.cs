using UnityEngine;

/// <summary>
/// Shows a unit's health as a bar scaled in x by the percent left (0 to 1).
/// </summary>
public class HealthBar : MonoBehaviour
{
    // The part that is scaled; the bar's own transform when none is set.
    public Transform bar;

    private float mPercent = 1;

    public void SetCurrentPercent(float percent)
    {
        mPercent = Mathf.Clamp01(percent);
        Transform target = bar != null ? bar : transform;
        Vector3 scale = target.localScale;
        scale.x = mPercent;
        target.localScale = scale;
    }

    public float GetPercent()
    {
        return mPercent;
    }
}
