/*
 * Moves a pooled object upward at 3 units per scaled second after Init places it, and returns it
 * to the Pool once it has risen more than 2 units, about 0.67 s at gameSpeed 1.
 */
using PathologicalGames;
using UnityEngine;

public class SpiritControl : MonoBehaviour
{
    private Vector3 mOrgPosition;

    public void Init(Vector3 position)
    {
        gameObject.transform.position = position;
        mOrgPosition = position;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * 3 * GameManager.Instance.gameSpeed);

        if (transform.position.y - mOrgPosition.y > 2)
        {
            gameObject.SetActive(false);
            PoolManager.Pools["Pool"].Despawn(transform);
        }
    }
}
