/*
 * Runs a physical melee unit for either side. Init positions, flips and layers it for its side,
 * adds boss and evolution bonuses, and starts it running. During play or the tutorial, Update
 * ticks its state and effects, and the states call Run and Attack. Attack strikes one target per
 * finished animation. TakeDamage lowers health, caps healing for non-bosses and may raise a shield
 * for evolved units. GetArmyInfor builds the stats for an upgrade level from the data table of the
 * unit's side.
 */
using UnityEngine;

public class Human : Army {
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false) {
            mTypeArmy = TYPE_ARMY.HUMAN;
            base.Init(type, infor);
            healthBar.SetCurrentPercent(1);
            mTypeAttack = TypeAttack.Physic;
            listArmyCollision.Clear();
            range.TurnOnRange();
            mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            // Stored so that TakeDamage can let a boss heal past the normal health cap.
            mIsBoss = isBoss;
            if (type == OBJECT_TYPE.ENEMY) {
                gameObject.transform.position = GameManager.Instance.positionInitEnemy.transform.position;
                this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelEnemy[0].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
                this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelEnemy[0].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
                this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelEnemy[0].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
                gameObject.layer = GameConfig.LAYER_ENEMY;
                this.transform.eulerAngles = new Vector3(0, 180, 0);
            } else {
                gameObject.transform.position = GameManager.Instance.positionInitPlayer.transform.position;
                this.arraySpriteAttack = GameManager.Instance.arraySpritePerLevelArmy[0].arraySprite[infor.levelSprite].arraySpriteAttackPerLevel;
                this.arraySpriteDead = GameManager.Instance.arraySpritePerLevelArmy[0].arraySprite[infor.levelSprite].arraySpriteDeadPerLevel;
                this.arraySpriteRun = GameManager.Instance.arraySpritePerLevelArmy[0].arraySprite[infor.levelSprite].arraySpriteRunPerLevel;
                gameObject.layer = GameConfig.LAYER_PLAYER;
                this.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            // Lifts the unit 0.2 and then adds a random height. The sorting order drops by one for
            // each 0.1 of that height, so 0.35 gives 6 - 3 = 3.
            this.transform.localPosition += new Vector3(0, 0.2f);
            mRandomXPosition = Random.Range(0f, mMaxRandomXPosition);
            this.transform.position += new Vector3(0, mRandomXPosition);
            mSpriteRenderer.sortingOrder = 6 - (int)(mRandomXPosition * 10);
            mSpeed = infor.baseSpeed;
            mType = type;
            mDamage = infor.baseDamage;
            mHealth = infor.baseHealth;
            mMana = infor.manaDead;
            // Boss damage is five times baseDamage, and boss health is a flat 5000 rather than a
            // multiple of baseHealth.
            if (isBoss) {
                this.transform.localScale = GameConfig.ScaleBoss;
                mDamage += infor.baseDamage * 4;
                mHealth = 5000;
            } else {
                this.transform.localScale = Vector3.one;
            }
            // Evolution, as already set when Init runs, adds 25% after any boss bonus. Boss damage
            // 100 becomes 125, and boss health 5000 becomes 6250.
            if (mIsEvolution) {
                mDamage += (int)(mDamage * 0.25f);
                mHealth += (int)(mHealth * 0.25f);
            } 
            SetState(runState);
            mOrgPos = this.transform.position;
            gameObject.SetActive(true);
        }

        public override void Run() {
            this.transform.Translate(Vector3.right * Time.deltaTime * mSpeed * GameManager.Instance.gameSpeed);
            PlayAnimation(arraySpriteRun);
        }

        public override bool TakeDamage(int damge, TypeAttack typeAttack, Army attacker = null) {
            // Rolled before the base check, so an evolved unit can raise its shield even on a hit
            // the base then turns away.
            if (mIsEvolution) {
                if (RandomShield()) {
                    Shield();
                }
            }
            if (!base.TakeDamage(damge, typeAttack)) {
                return false;
            }
            // The full amount is taken here with no armor or resistance applied. A negative amount
            // raises health.
            mHealth -= damge;
            Blink();
            // Negative damage, such as a heal, is capped at the start health (baseHealth, 25% more
            // when evolved) for normal units; bosses are not capped, so a boss can heal past it.
            int maxHealth = armyInfor.baseHealth + (mIsEvolution ? (int)(armyInfor.baseHealth * 0.25f) : 0);
            if (mHealth >= maxHealth && !mIsBoss) {
                mHealth = maxHealth;
            }
            if (mHealth <= 0 && currentState.GetTypeState() != State.Die) {
                SetState(dieState);
                return true;
            } else {
                // Scales the shown fraction by current health over current health plus this hit's
                // amount.
                healthBar.SetCurrentPercent(healthBar.GetPercent() * mHealth / (mHealth + damge));
            }
            return false;
        }

        public override void Attack() {
            // Hits a single target, once per finished attack animation, and passes itself as the
            // attacker.
            if (PlayAnimation(arraySpriteAttack)) {
                mArmyTarget = GetTargetArmy();
                if (mArmyTarget != null) {
                    mArmyTarget.TakeDamage(mDamage, TypeAttack.Physic, this);
                } else {
                    SetState(runState);
                }
            }
        }

        void Update() {
            if (GameManager.Instance.gameState != GameState.Playing &&
                GameManager.Instance.gameState != GameState.Tutorial) {
                return;
            }
            if (mIsBlinking) {
                Blinking();
            }
            if (currentState != null) { currentState.Tick(); }
            if (currentEffect != null) {
                for (int i = 0; i < currentEffect.Count; i++) {
                    currentEffect[i].Tick();
                }
            }
        }
        void RemoveAllCollisionList() {
            GameManager.Instance.Remove(this);
        }

        public override void GetArmyInfor(int level) {
            if (mType == OBJECT_TYPE.MY_ARMY) {
                armyInfor = GameManager.Instance.dataArmy.lstArmy[(int)(mTypeArmy)].armyInfor;
            } else {
                armyInfor = GameManager.Instance.dataEnemy.lstArmy[(int)(mTypeArmy)].armyInfor;
            }
            // Each stat grows by level * PERCENT_UPGRADE percent in integer math. With a 10
            // percent step, level 2 turns 100 into 100 + 100*2*10/100 = 120.
            armyInfor.baseHealth = armyInfor.baseHealth + armyInfor.baseHealth * level * GameConfig.PERCENT_UPGRADE / 100;
            armyInfor.baseDamage = armyInfor.baseDamage + armyInfor.baseDamage * level * GameConfig.PERCENT_UPGRADE / 100;
            armyInfor.armor = armyInfor.armor + armyInfor.armor * level * GameConfig.PERCENT_UPGRADE / 100;
            armyInfor.resismagic = armyInfor.resismagic + armyInfor.resismagic * level * GameConfig.PERCENT_UPGRADE / 100;
            // The upgrade price doubles for each level past the first, so level 3 multiplies it by
            // 2^2 = 4. Levels 0 and 1 leave it unchanged.
            if (level > 1) {
                armyInfor.priceUpgradeNextLevel = (int)Mathf.Pow(2, level - 1) * armyInfor.priceUpgradeNextLevel;
            }
            // These four chances grow by a single step of PERCENT_UPGRADE, whatever the level.
            armyInfor.baseCritPercent = armyInfor.baseCritPercent + armyInfor.baseCritPercent * GameConfig.PERCENT_UPGRADE / 100;
            armyInfor.baseShieldPercent = armyInfor.baseShieldPercent + armyInfor.baseShieldPercent * GameConfig.PERCENT_UPGRADE / 100;
            armyInfor.baseStunPercent = armyInfor.baseStunPercent + armyInfor.baseStunPercent * GameConfig.PERCENT_UPGRADE / 100;
            armyInfor.baseBerserk = armyInfor.baseBerserk + armyInfor.baseBerserk * GameConfig.PERCENT_UPGRADE / 100;
        }

        bool RandomShield() {
            // rd <= 10 accepts 0 through 10, which is eleven of 100 values, an 11 percent chance.
            int rd = Random.Range(0, 100);
            if (rd <= 10) {
                return true;
            }
            return false;
        }
    }
