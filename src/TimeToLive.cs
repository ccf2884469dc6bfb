/*
 * Deactivates its object after time unscaled seconds and resets the counter, so each activation
 * gets the full time.
 */
using UnityEngine;

public class TimeToLive : MonoBehaviour
{
    public float time;
    private float mTime;

    private void Update()
    {
        mTime += Time.deltaTime;
        if (mTime >= time)
        {
            mTime = 0f;
            gameObject.SetActive(false);
        }
    }
}
