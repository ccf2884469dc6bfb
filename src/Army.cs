/*
 * Base class for every unit. It keeps one exclusive state, switched through SetState with exit
 * then enter, plus a list of stacked effects that subclasses tick each frame. Each unit holds two
 * linked sets: listArmyCollision holds the targets it can hit, and listArmyAttack holds the units
 * whose target sets contain it. Collision fills both, and RemoveAttackList undoes them. Incoming
 * damage goes to the shield first. Death plays the dead animation, pays rewards for enemies, and
 * returns the object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class Army : MonoBehaviour
{
	/// <summary>
	/// The single exclusive state, such as run, attack, die, stun, freeze or jump back.
	/// </summary>
	public ArmyStateBase currentState;
	/// <summary>
	/// Stackable effects that run alongside currentState. Each effect type is added at most once.
	/// </summary>
	public List<ArmyStateBase> currentEffect;


	//ANITMATION PROPERTY
	protected float mTimeAnim;
	protected float mTimeAnimPerFrame = 0.15f;
	protected SpriteRenderer mSpriteRenderer;
	/// <summary>
	/// Shared by all animations. Callers reset it to 0 when switching to a new animation.
	/// </summary>
	protected int mIndexFrame;
	
	protected int mDamage;
	protected float mSpeed;
	protected int mMana;
	protected int mShield;
	protected int mDamagePosion;
	protected int mDamageFireBurn;
	protected TypeAttack mTypeAttack;

	protected OBJECT_TYPE mType;
	protected TYPE_ARMY mTypeArmy;
	protected Army mOwner;
    public int mHealth;
	protected float mRandomXPosition;


	//IMAGE
	public Sprite[] arraySpriteAttack;
	public Sprite[] arraySpriteRun;
	public Sprite[] arraySpriteDead;

	//SPECIAL SKILL
	protected bool mIsSkill;

	/// <summary>
	/// A HashSet, so adding a target twice has no effect. GetTargetArmy picks from this set.
	/// </summary>
	public HashSet<Army> listArmyCollision;

	/// <summary>
	/// Units that hold this one in their listArmyCollision. RemoveAttackList walks this list to
	/// take this unit out of their sets.
	/// </summary>
	public List<Army> listArmyAttack;

	public HealthBar healthBar;

	protected Army_Infor armyInfor;

	protected Army mArmyTarget;


	//DEFINE STATE
	public RunState runState;
	public AttackState attackState;
	public DieState dieState;
	public StunState stunState;
	public FreezeState freezeState;
	public PoisionState poisionState;
	public FireBurnState fireBurnState;
	public BlowUpState blowUpState;
	public JumpBackState jumpBackState;
	public BerserkState berserkState;
	public ShieldState shieldState;
	public SlowState slowState;



	//COLOR
	protected float mTimeBlinking;
	protected float mIndexBlinking;
	protected bool mIsBlinking;
	protected float mMaxRandomXPosition = 0.3f;

	protected bool mIsBoss;
	//VFX;
	public GameObject posFreeze;
	public GameObject posStun;
	public GameObject posPoision;
	public GameObject posFireBurn;
	public GameObject posShield;
	
	public Transform positionEffect;
	public ArmyRange range;

	protected bool mIsEvolution;

	protected Vector3 mOrgPos;
	protected void Awake()
	{
		// Created once per object, so they persist when the pool reuses the object.
		currentEffect = new List<ArmyStateBase>();
		listArmyCollision= new HashSet<Army>();
	}

	public virtual void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
	{
		armyInfor = infor;
		// Detaches this unit from attackers left over from a previous pooled life before it is set
		// up again.
		RemoveAttackList();
		// State objects are built only on first use. Later Init calls from the pool reuse them.
		if (runState == null)
		{
			runState = new RunState(this);
		}
		if (attackState == null)
		{
			attackState = new AttackState(this);
		}
		if (dieState == null)
		{
			dieState = new DieState(this);
		}
		if (freezeState == null)
		{
			freezeState = new FreezeState(this);
		}
		if (stunState == null)
		{
			stunState = new StunState(this);
		}
		if (poisionState == null)
		{
			poisionState = new PoisionState(this);
		}
		if (blowUpState == null)
		{
			blowUpState = new BlowUpState(this);
		}
		if (jumpBackState == null)
		{
			jumpBackState = new JumpBackState(this);
		}
		if (fireBurnState == null)
		{
			fireBurnState = new FireBurnState(this);
		}
		if (berserkState == null)
		{
			berserkState = new BerserkState(this);
		}
		if (shieldState == null)
		{
			shieldState = new ShieldState(this);
		}
		if (slowState == null)
		{
			slowState = new SlowState(this);
		}
		if (range != null)
		{
			range.TurnOnRange();
		}
		mType = type;
		// Relies on mType being assigned on the line before.
		IsEvolution();
	}

	public virtual void Run()
	{
	}

	public virtual void Attack()
	{

	}

	public virtual bool TakeDamage(int damge, TypeAttack typeAttack, Army attacker = null)
	{
		var textDamge = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.TEXT_DAMAGE.ToString()).GetComponent<TextDamage>();
		// Shows the raw incoming damage, before shield or armor.
		textDamge.Init(transform.position, damge + "");
		if (mShield > 0)
		{
			// The shield absorbs the whole hit. Any overflow below zero is taken from health right
			// here.
			mShield -= damge;
			if (mShield <= 0)
			{
				mHealth += mShield;
				// mShield is zero or negative here, so mHealth - mShield is the health before the
				// overflow. For example, 80 health and -20 shield gives 60/80.
				healthBar.SetCurrentPercent((healthBar.GetPercent() * mHealth) / (mHealth - mShield));
				shieldState.OnStateExit();
			}
			// Returns false whenever a shield was present, so callers do not apply the damage a
			// second time.
			return false;
		}
		return true;
	}

	public virtual void Dead()
	{
		// Called every frame while dying. Rewards and cleanup run only once the dead animation
		// completes.
		if (PlayAnimation(arraySpriteDead, false))
		{
			GameManager.Instance.Remove(this);

			PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.SPIRIT.ToString()).GetComponent<SpiritControl>().Init(transform.position);
			if (mType == OBJECT_TYPE.ENEMY)
			{
				
				GameManager.Instance.AddSpirit(1);
				GameManager.Instance.AddMana(armyInfor.manaDead);
			}

			mIndexFrame = 0;
			RemoveAttackList();
			// The object is despawned and deactivated before Reset, so Reset's activeSelf check
			// skips a second despawn.
			PoolManager.Pools["Pool"].Despawn(transform);
			gameObject.SetActive(false);
			Reset();
			if (currentEffect == null)
			{
				currentEffect = new List<ArmyStateBase>();
			}
			else
			{
				for (int i = 0; i < currentEffect.Count; i++)
				{
					currentEffect[i].OnStateExit();
				}
				currentEffect.Clear();
			}
				
		}
	}

	public virtual TYPE_ARMY GetTypeArmy()
	{
		return mTypeArmy;
	}

	public virtual OBJECT_TYPE GetObjectType()
	{
		return mType;
	}

	public virtual void SetOwner(Army owner)
	{

	}

	public virtual bool SpecSkill()
	{
		return false;
	}

	public TypeAttack TypeAttack
	{
		get { return mTypeAttack; }
		set { mTypeAttack = value; }
	}


	public virtual void CheckDistance()
	{
	}

	public virtual void Berserk()
	{
		var textDamge = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.TEXT_DAMAGE.ToString()).GetComponent<TextDamage>();
		textDamge.Init(transform.position, SkillType.BERSERK.ToString());
		// Only one berserk effect at a time. The popup text still shows on repeat calls.
		for (int i = 0; i < currentEffect.Count; i++)
		{
			if(currentEffect[i].GetTypeState()  == State.Berserk)
			{
				return;
			}
		}
		berserkState.OnStateEnter();
		currentEffect.Add(berserkState);
	}

	public virtual void JumpBack(float timeValue)
	{
		var textDamge = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.TEXT_DAMAGE.ToString()).GetComponent<TextDamage>();
		textDamge.Init(transform.position, "PUSH BACK");
		jumpBackState.SetTime(timeValue);
		SetState(jumpBackState);
	}

	public virtual void SetSkill()
	{
		mIsSkill = true; 
	}

	public virtual void SetSpecSkill()
	{

	}

	protected void Blink()
	{
		mIsBlinking = true;
		mTimeBlinking = 0;
		mIndexBlinking = 0;
	}

	protected void Blinking()
	{
		mTimeBlinking += Time.deltaTime;

		// Every 0.15 seconds the colour toggles, red first and then white. After the second
		// toggle, about 0.3 seconds in, the flash stops.
		if (mTimeBlinking >= 0.15f)
		{
			mTimeBlinking = 0;
			if (mIndexBlinking % 2 == 0)
			{
				mSpriteRenderer.color = Color.red;
			}
			else
			{
				mSpriteRenderer.color = Color.white;
			}
			mIndexBlinking += 1;
			if (mIndexBlinking >= 2)
			{
				mSpriteRenderer.color = Color.white;
				mIsBlinking = false;
			}
		}
	}
	public void ExitCollider(Collider2D other)
    {
        listArmyCollision.Remove(other.GetComponent<Army>());
    }

    public void AddAttackList(Army army)
    {
        if (listArmyAttack.Contains(army))
        {
            return;
        }
        listArmyAttack.Add(army);
    }

    public void RemoveAttackList()
    {
        for (int i = 0; i < listArmyAttack.Count; i++)
        {
            // Keeps the link symmetric: this unit leaves every target set it was added to.
            listArmyAttack[i].listArmyCollision.Remove(this);
        }
        listArmyAttack.Clear();
    }

    public float GetRangeTarget(Vector3 positionTarget)
    {
        float result = 0;
        // Scores by squared distance, so nearer units score higher. At distances 2 and 3 the
        // scores are 96 and 91.
        result = 100 - (positionTarget - transform.position).sqrMagnitude;
        return result;
    }

    public Army GetTargetArmy()
    {
        if (listArmyCollision.Count == 0)
        {
            return null;
        }
        float minRange = GameConfig.InfNegative;
        Army armyTarget = null;
        float rangeTarget = 0;

        // Keeps the highest score, which is the nearest army in listArmyCollision.
        foreach (Army army in listArmyCollision)
        {
            rangeTarget = GetRangeTarget(army.transform.position);
            if (rangeTarget > minRange)
            {
                minRange = rangeTarget;
                armyTarget = army;
            }
        }
        return armyTarget;
    }
	public virtual void BlowUp(float time)
	{
		var textDamge = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.TEXT_DAMAGE.ToString()).GetComponent<TextDamage>();
		textDamge.Init(transform.position, "BLOW UP");
		SetState(blowUpState);
	}
	public virtual void SpeedDown(float percent)
	{
		// Percent is on a 0 to 100 scale, and reductions compound. Speed 10 with 30 gives 7, and a
		// second 30 gives 4.9. SetDefaultSpeed restores the base.
		mSpeed -= mSpeed * percent / 100;
	}

	public virtual void SetDefaultSpeed()
	{
		mSpeed = armyInfor.baseSpeed;
	}

	public virtual void FireBurn(int damage)
	{
		// The damage value updates on every call, even when a burn is already running. The effect
		// itself is not restarted or added twice.
		mDamageFireBurn = damage;
		for (int i = 0; i < currentEffect.Count; i++)
		{
			if(currentEffect[i].GetTypeState()  == State.FireBurn)
			{
				return;
			}
		}
		fireBurnState.OnStateEnter();
		currentEffect.Add(fireBurnState);
	}
	public virtual void Poision(int damage)
	{
		// Works the same way as FireBurn: the stored damage is refreshed, but the poison effect is
		// added only once.
		mDamagePosion = damage;
		for (int i = 0; i < currentEffect.Count; i++)
		{
			if(currentEffect[i].GetTypeState()  == State.Poision)
			{
				return;
			}
		}
		poisionState.OnStateEnter();
		currentEffect.Add(poisionState);
	}
	public virtual void Slow()
	{
		for (int i = 0; i < currentEffect.Count; i++)
		{
			if(currentEffect[i].GetTypeState()  == State.Slow)
			{
				return;
			}
		}
		slowState.OnStateEnter();
		currentEffect.Add(slowState);
	}

	public virtual void SetState(ArmyStateBase state)
	{
		if (currentState != null)
		{
			currentState.OnStateExit();
		}
		currentState = state;
		if (currentState != null)
		{
			currentState.OnStateEnter();
		}
	}

	public int GetSortingOrder()
	{
		return mSpriteRenderer.sortingOrder;
	}

	public virtual void Collision(Collider2D other)
	{

		switch (mType)
		{
			case OBJECT_TYPE.MY_ARMY:
				// Only units on the opposing layer become targets. The target also records this
				// unit so it can be unlinked later.
				if (other.gameObject.layer == GameConfig.LAYER_ENEMY)
				{
					Army armyTarget = other.GetComponent<Army>();
					if (!listArmyCollision.Contains(armyTarget))
					{
						listArmyCollision.Add(armyTarget);
						armyTarget.AddAttackList(this);
						
					}
				}
				break;
			case OBJECT_TYPE.ENEMY:
				if (other.gameObject.layer == GameConfig.LAYER_PLAYER)
				{
					Army armyTarget = other.GetComponent<Army>();
					if (!listArmyCollision.Contains(armyTarget))
					{
						listArmyCollision.Add(armyTarget);
						armyTarget.AddAttackList(this);
					
					}
				}
				break;
			default:
				break;
		}

	}
	public virtual bool PlayAnimation(Sprite[] arraySprite, bool isActive = true)
	{
		mTimeAnim += Time.deltaTime * GameManager.Instance.gameSpeed;
		if (mTimeAnim > mTimeAnimPerFrame)
		{
			// At the last frame the index wraps to 0 and returns true without drawing. With 4
			// sprites, frames 1, 2 and 3 are drawn, then the next step returns true.
			if (mIndexFrame >= arraySprite.Length - 1)
			{
				mIndexFrame = 0;
				return true;
			}else
			{
				mIndexFrame += 1;
			}
			mSpriteRenderer.sprite = arraySprite[mIndexFrame];
			mTimeAnim = 0;
		}
		return false;
	}

	public virtual void Freeze()
	{
		var textDamge = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.TEXT_DAMAGE.ToString()).GetComponent<TextDamage>();
		textDamge.Init(transform.position, SkillType.FREEZE.ToString());
		SetState(freezeState);
	}

	public virtual void Stun()
	{
		var textDamge = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.TEXT_DAMAGE.ToString()).GetComponent<TextDamage>();
		textDamge.Init(transform.position, "STUN");
		SetState(stunState);
	}

	public virtual int GetDamageFireBurn()
	{
		return mDamageFireBurn;
	}

	public virtual int GetDamagePoision()
	{
		return mDamagePosion;
	}

	public virtual void Weak(float percent)
	{
		// Unlike SpeedDown, this takes a fraction. With 0.2, a damage of 50 becomes 50 - 10 = 40.
		// EndWeak restores baseDamage.
		mDamage -= (int)(mDamage * percent);
	}

	public virtual void EndWeak()
	{
		mDamage = armyInfor.baseDamage;
	}

	public Vector3 GetOrgPos()
	{
		return mOrgPos;
	}

	public float TimeAnimPerFrame
	{
		get { return mTimeAnimPerFrame; }
		set { mTimeAnimPerFrame = value; }
	}

	public void SetColor(Color color)
	{
		mSpriteRenderer.color = color;
	}
	public void AddShield(int percent)
	{
		for (int i = 0; i < currentEffect.Count; i++)
		{
			if(currentEffect[i].GetTypeState()  == State.Shield)
			{
				return;
			}
		}
		shieldState.OnStateEnter();
		currentEffect.Add(shieldState);
		// The shield is a share of base health. Shield passes 20, so 200 base health gives a
		// shield of 40.
		mShield = armyInfor.baseHealth * percent / 100;
	}

	public void RemoveShield()
	{
		mShield = 0;
	}

	public virtual void GetArmyInfor(int level)
	{
		if(mType == OBJECT_TYPE.MY_ARMY)
		{
			armyInfor = GameManager.Instance.dataArmy.lstArmy[(int)mTypeArmy].armyInfor;
		}
		else
		{
			armyInfor = GameManager.Instance.dataEnemy.lstArmy[(int)mTypeArmy].armyInfor;
		}
		// Stats grow by level times PERCENT_UPGRADE percent. With a value of 10 at level 2, 100
		// health becomes 120.
		armyInfor.baseHealth += armyInfor.baseHealth * (level ) * GameConfig.PERCENT_UPGRADE / 100;
		armyInfor.baseDamage += armyInfor.baseDamage * (level ) * GameConfig.PERCENT_UPGRADE / 100;
		armyInfor.armor += armyInfor.armor * (level ) * GameConfig.PERCENT_UPGRADE / 100;
		armyInfor.resismagic += armyInfor.resismagic * (level ) * GameConfig.PERCENT_UPGRADE / 100;
		if(level > 1)
		{
			// The price doubles for each level above 1. At level 3 the stored price is multiplied
			// by 4.
			armyInfor.priceUpgradeNextLevel = (int)Mathf.Pow(2, (level - 1)) * armyInfor.priceUpgradeNextLevel;
		}
		// Crit, shield, stun and berserk chances grow by one step only, whatever the level.
		armyInfor.baseCritPercent += armyInfor.baseCritPercent * GameConfig.PERCENT_UPGRADE / 100;
		armyInfor.baseShieldPercent += armyInfor.baseShieldPercent * GameConfig.PERCENT_UPGRADE / 100;
		armyInfor.baseStunPercent += armyInfor.baseStunPercent * GameConfig.PERCENT_UPGRADE / 100;
		armyInfor.baseBerserk += armyInfor.baseBerserk * GameConfig.PERCENT_UPGRADE / 100;
	}

	public virtual void Reset()
	{
		// The state is cleared without calling OnStateExit, unlike SetState.
		currentState = null;

		for (int i = 0; i < currentEffect.Count; i++)
		{
			currentEffect[i].OnStateExit();
		}
		currentEffect.Clear();
		if (gameObject.activeSelf)
		{
			PoolManager.Pools["Pool"].Despawn(transform);
		}
		gameObject.SetActive(false);
	}

	public virtual bool BossSpecSkill()
	{
		int a = Random.Range(0, 100);
		return (a < GameConfig.PERCENT_BOSS_SKILL);
	}

	public void Shield()
	{
		var textDamge = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.TEXT_DAMAGE.ToString()).GetComponent<TextDamage>();
		textDamge.Init(transform.position, "SHIELD");
		AddShield(20);
	}

	public void IsEvolution()
	{
		mIsEvolution = false;
		if(mType == OBJECT_TYPE.MY_ARMY)
		{
			// Player units read a PlayerPrefs flag keyed by "Evolution" plus the unit type. Any
			// positive value enables evolution.
			mIsEvolution =  (PlayerPrefs.GetInt("Evolution" + mTypeArmy.ToString()) > 0);
			if(mIsEvolution)
			{
				Debug.Log("Evolution value = " + PlayerPrefs.GetInt("Evolution" + mTypeArmy.ToString()));
			}
		}
		else
		{
			// In the Tutorial, enemies keep mIsEvolution false.
			if(GameManager.Instance.gameState == GameState.Tutorial)
			{
				return;
			}
			// Enemies evolve when the current level sets that unit type's level to 8 or higher.
			if(GameManager.Instance.levelInfor.armyLevel[GameManager.Instance.GetIndexArmy(mTypeArmy)] >= 8)
			{
				mIsEvolution = true;
				Debug.Log("Evolution enemy = true");
			}
			else
			{
				mIsEvolution = false;
			}
		}
	}

	public bool GetEvolution()
	{
		// Recomputes the flag on every call instead of returning a cached value.
		IsEvolution();
		return mIsEvolution;
	}
}
