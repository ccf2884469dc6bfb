using PathologicalGames;
using UnityEngine;

/// <summary>
/// The fire on a burning unit, from the "Effect" pool. It follows the unit and animates until
/// FireBurnState ends the burn, or goes out when the unit is gone.
/// </summary>
public class FireEffect : MonoBehaviour, IEffect
{
    public Sprite[] arraySprite;

    private Army mArmy;
    private SpriteRenderer mSpriteRenderer;
    private float mTimeAnim;
    private int mIndexFrame;

    public void Init(Army army)
    {
        mArmy = army;
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        mTimeAnim = 0;
        mIndexFrame = 0;
        gameObject.SetActive(true);
        UpdateTimeLife();
    }

    private void Update()
    {
        PlayAnimation();
        UpdateTimeLife();
    }

    public void PlayAnimation()
    {
        mTimeAnim += Time.deltaTime;
        if (mTimeAnim >= GameConfig.TIME_PER_FRAME && arraySprite.Length > 0)
        {
            mTimeAnim = 0;
            mIndexFrame = (mIndexFrame + 1) % arraySprite.Length;
            mSpriteRenderer.sprite = arraySprite[mIndexFrame];
        }
    }

    /// <summary>
    /// Keeps the fire on the unit's fire point; a unit that died or went back to its pool puts
    /// the fire out.
    /// </summary>
    public void UpdateTimeLife()
    {
        if (!mArmy.gameObject.activeInHierarchy)
        {
            DeActive();
            return;
        }
        transform.position = mArmy.posFireBurn != null ? mArmy.posFireBurn.transform.position : mArmy.transform.position;
    }

    public void DeActive()
    {
        PoolManager.Pools["Effect"].Despawn(transform);
    }
}
