/*
 * Controls a ranged unit: Init places it at its side's spawn point with that side's sprites,
 * facing and layer, and sets its stats. Each frame Update ticks the current state and any stacked
 * effects, but only while the game is Playing or in the Tutorial. Run and Attack refresh the
 * inherited target set through CheckInRange and CheckDistance. Attack spawns a pooled arrow toward
 * the nearest target once per attack animation cycle. A boss archer may also fire a volley that
 * damages every army in GameManager's active list.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class Archers : Army
{
	public Transform positionShoot;

	private ArrowControl mArmy;


	void Update()
	{
		if ((GameManager.Instance.gameState != GameState.Playing) && (GameManager.Instance.gameState !=  GameState.Tutorial))
		{
			return;
		}
		if(mIsBlinking)
		{
			Blinking();
		}
		if(currentState != null)
		{
			currentState.Tick();
		}
		if(currentEffect != null)
		{
			for (int i = 0; i < currentEffect.Count; i++)
			{
				currentEffect[i].Tick();
			}
		}
	}

	public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
	{
		// mTypeArmy must be set before base.Init, because base.Init calls IsEvolution, which reads
		// it.
		mTimeAnimPerFrame = GameConfig.TIME_PER_FRAME;
		mTypeArmy = TYPE_ARMY.ARCHERS;
		base.Init(type, infor);
		// Pooled objects are reused, so the health bar and the target set from a previous life are
		// reset here.
		healthBar.SetCurrentPercent(1);
		mTypeAttack = TypeAttack.Physic;

		listArmyCollision.Clear();

		mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		if (type == OBJECT_TYPE.ENEMY)
		{
			gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
			arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[1].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
			arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[1].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
			arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[1].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
			gameObject.layer = GameConfig.LAYER_ENEMY;
			// Run moves along local right, so this 180° turn about y makes enemies walk the
			// opposite way in world space.
			transform.eulerAngles = new Vector3(0, 180, 0);
		}
		else
		{
			gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
			arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[1].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
			arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[1].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
			arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[1].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
			gameObject.layer = GameConfig.LAYER_PLAYER;
			transform.eulerAngles = new Vector3(0, 0, 0);
		}
		
		// The offset goes into y and also sets draw order. With an offset of 0.25, (int)(2.5) is
		// 2, so the order is 5 - 2 + 1 = 4. Units placed higher are drawn behind.
		mRandomXPosition = Random.Range(0, mMaxRandomXPosition);
		transform.position += new Vector3(0, mRandomXPosition, 0);
		mSpriteRenderer.sortingOrder = (5 - (int)(mRandomXPosition * 10) + 1);

		mOrgPos = transform.position;
		mSpeed = infor.baseSpeed;
		mType = type;
		mDamage = infor.baseDamage;
		mHealth = infor.baseHealth;
		mMana = infor.manaDead;
		mIsBoss = isBoss;
		if(isBoss)
		{
			// A boss gets twice the base damage and eleven times the base health.
			transform.localScale = GameConfig.ScaleBoss;
			mDamage += infor.baseDamage;
			mHealth += infor.baseHealth * 10;
		}
		else
		{
			transform.localScale = Vector3.one;
		}
		SetState(runState);
		gameObject.SetActive(true);

	}

	public override void Run()
	{
		transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
		CheckInRange();
		PlayAnimation(arraySpriteRun, true);
	}

	public override bool TakeDamage(int damage, TypeAttack typeAttack, Army attacker = null)
	{
		// The blink plays even when a shield absorbs the hit.
		Blink();

		// A false result from the base means the shield took the hit, so no armor or health change
		// happens here.
		if(!base.TakeDamage(damage, typeAttack, null))
		{
			return false;
		}
		if(typeAttack == TypeAttack.Magic)
		{
			// The multiply happens before the integer division. Damage 50 with resistance 20 gives
			// 50 - 1000/100 = 40.
			damage = damage - armyInfor.resismagic * damage / 100;
		}
		else
		{
			damage = damage - armyInfor.armor * damage / 100;
		}

		mHealth -= damage;
		if(mHealth <= 0 && (currentState.GetTypeState() != State.Die))
		{
			SetState(dieState);
			return true;
		}
		else
		{
			// This scales the bar by new health over old health. From 100 health, a 20-point hit
			// gives 80/100, so a full bar becomes 0.8.
			healthBar.SetCurrentPercent((healthBar.GetPercent() * mHealth) / (mHealth + damage));
			return false;
		}
	}

	public override void Attack()
	{
		
		// PlayAnimation returns true only when the attack animation wraps, so everything below
		// runs once per cycle.
		if (PlayAnimation(arraySpriteAttack, true))
		{
			// The boss roll is made on every cycle, but only a boss acts on it.
			if(BossSpecSkill())
			{
				if (mIsBoss)
				{
					ActiveEffectSkill();
				}
			}
			
			CheckInRange();
			mArmyTarget = GetTargetArmy();
			if (mArmyTarget != null)
			{
				SoundManager.Instance.PlaySfx(SoundType.ArrowAtack);
				mArmy = PoolManager.Pools["Pool"].Spawn(TYPE_ARMY.ARROW.ToString()).GetComponent<ArrowControl>();
				mArmy.SetOwner(this);
				mArmy.transform.position = positionShoot.position;
				mArmy.SetArrowType(ArrowType.Poison);
				mArmy.Init(mType, armyInfor);
			}
			else
			{
				SetState(runState);
			}
		}
	}

	public override bool BossSpecSkill()
	{
		int a = Random.Range(0, 100);
		return (a < GameConfig.PERCENT_BOSS_ARCHER_SKILL);
	}

	void CheckInRange()
	{
		// Units that are not MY_ARMY look for the player castle and player armies. MY_ARMY units
		// look for the enemy castle and enemies.
		if(mType != OBJECT_TYPE.MY_ARMY)
		{
			if ((transform.position - GameManager.Instance.castle.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
			{
				listArmyCollision.Add(GameManager.Instance.castle);
				// Resetting the frame index restarts the animation whenever a target comes into
				// range.
				mIndexFrame = 0;
			}

			foreach (Army army in GameManager.Instance.listArmyActive)
			{
				if ((transform.position - army.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
				{
					listArmyCollision.Add(army);
					army.listArmyAttack.Add(this);
					mIndexFrame = 0;
				}
				// MAGIC and GANGDAS targets are picked up at up to twice the normal range.
				if(army.GetTypeArmy() == TYPE_ARMY.MAGIC || army.GetTypeArmy() == TYPE_ARMY.GANGDAS)
				{
					if((transform.position - army.transform.position).magnitude < 2 * GameConfig.DISTANCE_IN_RANGE )
				{
					listArmyCollision.Add(army);
					army.listArmyAttack.Add(this);
					mIndexFrame = 0;
				}
				}
				
			}
		}
		else
		{
			if ((transform.position - GameManager.Instance.castleEnemy.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
			{
				listArmyCollision.Add(GameManager.Instance.castleEnemy);
				mIndexFrame = 0;
			}

			foreach (Army army in GameManager.Instance.listEnemyActive)
			{
				if ((transform.position - army.transform.position).magnitude < GameConfig.DISTANCE_IN_RANGE)
				{
					listArmyCollision.Add(army);
					army.listArmyAttack.Add(this);
					mIndexFrame = 0;
				}
				if(army.GetTypeArmy() == TYPE_ARMY.MAGIC || army.GetTypeArmy() == TYPE_ARMY.GANGDAS)
				{
					if((transform.position - army.transform.position).magnitude < 2 * GameConfig.DISTANCE_IN_RANGE )
				{
					listArmyCollision.Add(army);
					army.listArmyAttack.Add(this);
					mIndexFrame = 0;
				}
				}
				
			}
		}

        // Entries now beyond their range are dropped. CheckDistance returning true means remove.
        listArmyCollision.RemoveWhere((Army i) =>{return (CheckDistance(i));});
	}

	bool CheckDistance(Army army)
	{
		// Ordinary targets count as out of range past DISTANCE_IN_RANGE. MAGIC and GANGDAS targets
		// count as out only past twice that distance.
		if (army.GetTypeArmy() != TYPE_ARMY.MAGIC && army.GetTypeArmy() != TYPE_ARMY.GANGDAS)
		{
			if ((transform.position - army.transform.position).magnitude > GameConfig.DISTANCE_IN_RANGE)
			{
				return true;
			}
		}
		
		if (army.GetTypeArmy() == TYPE_ARMY.GANGDAS || army.GetTypeArmy() == TYPE_ARMY.MAGIC)
		{

			if ((transform.position - army.transform.position).magnitude > 2 * GameConfig.DISTANCE_IN_RANGE)
			{
				return true;
			}
		}
		
		return false;
	}

	public override bool SpecSkill()
	{
		int a = Random.Range(0, 100);
		// Rolls 0 to 99. With baseCritPercent 25, the rolls 0 to 24 succeed, which is 25 in 100.
		if (a < armyInfor.baseCritPercent)
		{
			return true;
		}
		return false;
	}

	

	
	public void RemoveAllCollisionList()
	{
		GameManager.Instance.Remove(this);
	}


	public void ActiveEffectSkill()
	{
		
		Vector3 effectPosition;
		effectPosition = transform.position;
		// Volley arrows start at height 7, three units behind the archer.
		effectPosition.y = 7;
		effectPosition.x -= 3;
		for (int i = 0; i < 100; i++)
		{
			// The shift builds up across the loop. Arrow 10 moves a further 0.2 or 0.4, since the
			// integer Random.Range(1, 3) gives 1 or 2.
			effectPosition.x -=  i * Random.Range(1, 3) * 0.02f;
			ArrowCastleControl arrowEffect = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.ARROW_EFFECT.ToString()).GetComponent<ArrowCastleControl>();
			arrowEffect.transform.position = effectPosition;
			arrowEffect.speed = Random.Range(15, 20);
			arrowEffect.Init();
			arrowEffect.transform.gameObject.SetActive(true);
		}

		// The damage does not depend on the arrows landing. It is applied once to each army in
		// listArmyActive.
		TakeDamageAllArmy();
	}

	public void TakeDamageAllArmy()
	{
		foreach (Army army in GameManager.Instance.listArmyActive)
		{
			army.TakeDamage(mDamage, TypeAttack.Physic, this);
		}
	}

}
