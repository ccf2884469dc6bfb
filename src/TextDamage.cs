using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating text from the "Pool" pool: it shows a hit's text where it happened, rises and
/// goes back to the pool after a second.
/// </summary>
public class TextDamage : MonoBehaviour
{
    public Text txtDamage;

    private float mTime;
    private const float TIME_LIFE = 1f;
    private const float SPEED_UP = 1f;

    public void Init(Vector3 position, string text)
    {
        transform.position = position;
        txtDamage.text = text;
        mTime = 0;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        transform.Translate(Vector3.up * SPEED_UP * Time.deltaTime);
        mTime += Time.deltaTime;
        if (mTime >= TIME_LIFE)
        {
            PoolManager.Pools["Pool"].Despawn(transform);
        }
    }
}
