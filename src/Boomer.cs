using UnityEngine;

/// <summary>
/// Bomber unit, using sprite index 3. Boss bombers double their damage and have 11 times their base
/// health.
/// </summary>
public class Boomer : Army
{

    public Boomer()
    {
    }
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        base.Init(type, infor, false);

        SetState(runState);

        healthBar.SetCurrentPercent(1);

        mTypeAttack = TypeAttack.Physic;

        listArmyCollision.Clear();

        mTypeArmy = TYPE_ARMY.BOMMER;
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        range.TurnOnRange();

        if (type == OBJECT_TYPE.ENEMY)
        {
            gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[3].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_ENEMY;
            mTimeAnimPerFrame = GameConfig.TIME_PER_FRAME;
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
            arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
            arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
            arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[3].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
            gameObject.layer = GameConfig.LAYER_PLAYER;
            transform.eulerAngles = new Vector3(0, 0, 0);
            mTimeAnimPerFrame = 0.05f;
        }
        mSpeed = infor.baseSpeed;
        mType = type;
        mDamage = infor.baseDamage;
        mHealth = infor.baseHealth;
        mMana = infor.manaDead;
        // A random vertical offset spreads units out. Lower units draw on top: an offset of 0.25
        // gives sortingOrder 6 - 2 = 4.
        mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
        transform.position += new Vector3(0.0f, 0.3f + mRandomXPosition, 0);
        mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
        if (isBoss)
        {
            transform.localScale = GameConfig.ScaleBoss;
            mDamage += infor.baseDamage;
            mHealth += infor.baseHealth * 10;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        mOrgPos = transform.position;
        gameObject.SetActive(true);
    }

}
