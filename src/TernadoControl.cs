/*
 * Init must run before the first Update, since it sets the side, the damage, the start point and
 * the travel direction. Update moves the object at 6 units per scaled second, and OnTriggerEnter2D
 * applies its effect to each collider it enters.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The tornado travels along X, hits opposing units it touches and goes back to the pool after
/// moving 15 units.
/// </summary>
public class TernadoControl : MonoBehaviour
{
    private OBJECT_TYPE mTypeObject;

    private int mDamage;

    private Vector3 mOrgPos;

    private float mSpeed = 6f;

    public void Init(Vector3 position, OBJECT_TYPE typeObject, int damage)
    {
        // The object appears one unit below the given point while mOrgPos keeps the point itself,
        // so it starts 1 unit away and despawns after about 14.97 units of horizontal travel,
        // roughly 2.5 s at gameSpeed 1.
        transform.position = new Vector3(position.x, position.y - 1, 0);
        mTypeObject = typeObject;
        mDamage = damage;
        mOrgPos = position;
        gameObject.SetActive(true);
        // mSpeed keeps its value when the object is reused, so its sign is forced on each Init:
        // positive for the player side and negative for the enemy side.
        if (typeObject == OBJECT_TYPE.MY_ARMY)
        {
            if (mSpeed < 0)
            {
                mSpeed = -mSpeed;
            }
        }
        else
        {
            if (mSpeed > 0)
            {
                mSpeed = -mSpeed;
            }
        }
    }

    private void Update()
    {
        transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);

        if ((transform.position - mOrgPos).magnitude > 15)
        {
            PoolManager.Pools["Pool"].Despawn(transform);
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        int rotValue;
        rotValue = Random.Range(0, 100);
        if (mTypeObject == OBJECT_TYPE.MY_ARMY)
        {
            Army army = other.GetComponent<Army>();
            if (other.gameObject.layer == GameConfig.LAYER_ENEMY)
            {
                // A rotValue from 0 to 99 below 60 gives a 60% chance to blow up a non-castle
                // unit; the magic damage applies either way.
                if (rotValue < 60 && army.GetTypeArmy() != TYPE_ARMY.CASTLE)
                {
                    army.BlowUp(1.5f);
                }
                army.TakeDamage(mDamage, TypeAttack.Magic);
            }
        }
        else
        {
            Army army = other.GetComponent<Army>();
            if (other.gameObject.layer == GameConfig.LAYER_PLAYER)
            {
                if (rotValue < 60 && army.GetTypeArmy() != TYPE_ARMY.CASTLE)
                {
                    army.BlowUp(1.5f);
                }
                army.TakeDamage(mDamage, TypeAttack.Magic);
            }
        }
    }
}
