/*
 * Defines the per-unit states an Army runs each frame: a base class holding the owning army, an
 * elapsed timer, a duration and a State tag, plus attack, berserk, blow-up, die and fire-burn
 * states. The army calls Tick every frame, and OnStateEnter sets up timers and visuals, so it must
 * run before the first Tick. Berserk and fire-burn end by removing themselves from the army's
 * currentEffect list, while blow-up ends by switching the army back to its runState.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public abstract class ArmyStateBase
{
    protected Army mArmy;
    /// <summary>
    /// mTime counts up from entry and is compared against the duration in mTimeLife; berserk
    /// instead counts mTimeLife down to zero.
    /// </summary>
    protected float mTime;
    protected float mTimeLife;
    /// <summary>
    /// Each subclass constructor sets this tag, and GetTypeState returns it so callers can check,
    /// for example, whether the army is already in State.Die.
    /// </summary>
    protected State mState;

    public abstract void Tick();

    public ArmyStateBase(Army army)
    {
        mArmy = army;
    }

    public virtual void OnStateEnter()
    {
    }

    public virtual void OnStateExit()
    {
    }

    /// <summary>
    /// BlowUpState, BerserkState and FireBurnState all assign mTimeLife in OnStateEnter, so a value
    /// set here before entering is replaced there.
    /// </summary>
    public void SetTime(float time) {
        mTimeLife = time;
    }

    public virtual State GetTypeState()
    {
        return mState;
    }
}

public class AttackState : ArmyStateBase
{
    public AttackState(Army army) : base(army)
    {
        mState = State.Attack;
    }

    /// <summary>
    /// Runs Army.Attack every frame; in the units below, that plays the attack animation and deals
    /// damage when a cycle completes.
    /// </summary>
    public override void Tick() {
        mArmy.Attack();
    }

    public override void OnStateEnter()
    {
        base.OnStateEnter();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }
}

public class BerserkState : ArmyStateBase
{
    public BerserkState(Army army) : base(army)
    {
        mState = State.Berserk;
    }

    public override void Tick()
    {
        BerserkCountDown();
    }

    public void BerserkCountDown()
    {
        // Counts down in game-scaled time, so with gameSpeed 2 a berserk lasting 5 seconds ends
        // after 2.5 real seconds.
        mTimeLife -= Time.deltaTime * GameManager.Instance.gameSpeed;
        // While berserk, attacks animate at the berserk frame time and other states use the normal
        // frame time, except a player knight, which keeps the berserk speed in every state.
        if (mArmy.currentState.GetTypeState() == State.Attack)
        {
            mArmy.TimeAnimPerFrame = GameConfig.TIME_ANIM_SPEED_BERSERK;
        }
        else
        {
            mArmy.TimeAnimPerFrame = GameConfig.TIME_PER_FRAME;

            if (mArmy.GetTypeArmy() == TYPE_ARMY.KNIGHT && mArmy.GetObjectType() == OBJECT_TYPE.MY_ARMY)
            {
                mArmy.TimeAnimPerFrame = GameConfig.TIME_ANIM_SPEED_BERSERK;
            }
        }
        // On expiry the tint, the Weak bonus and the animation speed are undone before the state
        // drops out of currentEffect.
        if (mTimeLife <= 0)
        {
            mArmy.SetColor(Color.white);
            mArmy.EndWeak();
            mArmy.TimeAnimPerFrame = GameConfig.TIME_PER_FRAME;

            if (mArmy.GetTypeArmy() == TYPE_ARMY.KNIGHT && mArmy.GetObjectType() == OBJECT_TYPE.MY_ARMY)
            {
                mArmy.TimeAnimPerFrame = GameConfig.TIME_ANIM_SPEED_BERSERK;
            }

            OnStateExit();
        }
    }

    public override void OnStateEnter()
    {
        // Weak(-0.2f) is paired with EndWeak on expiry; the duration comes from the level info of
        // skill list index 3.
        mArmy.Weak(-0.2f);
        mArmy.SetColor(Color.yellow);
        mTimeLife = GameManager.Instance.dataSkill.lstSkillInfo[3].GetLevelInfo().timeRemain;
    }

    public override void OnStateExit()
    {
        mArmy.currentEffect.Remove(this);
    }
}

public class BlowUpState : ArmyStateBase
{
    private Vector3 mSpeedBlowUp = new Vector3(-2, 1, 0);

    public BlowUpState(Army army) : base(army)
    {
        mState = State.BlowUp;
    }

    public override void Tick()
    {
        BlowUpCountDown();
    }

    public override void OnStateEnter()
    {
        mTime = 0;
        // Blow-up always lasts 1 unit of game-scaled time; range detection is switched off and
        // collisions are cleared so the unit holds no targets while it is thrown.
        mTimeLife = 1;
        if(mArmy.range!=null)
            mArmy.range.TurnOffRange();

        mArmy.listArmyCollision.Clear();
    }

    public void BlowUpCountDown()
    {
        mTime += Time.deltaTime * GameManager.Instance.gameSpeed;
        // For the first half the unit is pushed by (-2, 1, 0) times 2 per second in its own local
        // space, which is (-2, 1) over 0.5 s at gameSpeed 1. In the second half it moves back
        // toward its recorded original height at 2 units per second, then snaps to that height and
        // resumes running.
        if (mTime > mTimeLife / 2)
        {
            mArmy.transform.position = Vector3.MoveTowards(mArmy.transform.position, new Vector3(mArmy.transform.position.x, mArmy.GetOrgPos().y, 0), Time.deltaTime * 2 * GameManager.Instance.gameSpeed);

            if (mTime > mTimeLife)
            {
                mArmy.transform.position = new Vector3(mArmy.transform.position.x, mArmy.GetOrgPos().y, 0);
                mArmy.SetState(mArmy.runState);
                if (mArmy.range != null)
                    mArmy.range.TurnOnRange();
            }
        }
        else
        {
            mArmy.transform.Translate(mSpeedBlowUp * Time.deltaTime * 2 * GameManager.Instance.gameSpeed);
        }
    }
}

public class DieState : ArmyStateBase
{
    public DieState(Army army) : base(army)
    {
        mState = State.Die;
    }

    public override void Tick()
    {
        // Dead is called every frame while the unit stays in this state; entering first calls
        // RemoveAttackList.
        mArmy.Dead();
    }

    public override void OnStateEnter()
    {
        mArmy.RemoveAttackList();
    }

    public override void OnStateExit()
    {
    }
}

public class FireBurnState : ArmyStateBase
{
    private FireEffect fireEffect;

    /// <summary>
    /// Time left until the next burn hit; it is reset to 0.5 after each hit.
    /// </summary>
    private float mTimeOneTurn = 0.5f;

    public FireBurnState(Army army) : base(army)
    {
        mState = State.FireBurn;
        mTimeOneTurn = 0.5f;
        mTimeLife = 2;
    }

    public override void Tick()
    {
        mTime += Time.deltaTime * GameManager.Instance.gameSpeed;
        mTimeOneTurn -= Time.deltaTime * GameManager.Instance.gameSpeed;
        // Damage lands every 0.5 s of game-scaled time. With a life of 2 s the hits fall at 0.5,
        // 1, 1.5 and 2, and the last one comes in the same frame the effect ends.
        if (mTimeOneTurn <= 0)
        {
            mTimeOneTurn = 0.5f;
            mArmy.TakeDamage(mArmy.GetDamageFireBurn(), TypeAttack.Magic);
        }

        if (mTime >= mTimeLife)
        {
            mArmy.currentEffect.Remove(this);
            fireEffect.DeActive();
        }
    }

    public override void OnStateEnter()
    {
        // Spawns a fire visual from the Effect pool and binds it to this army; Tick deactivates it
        // when the burn ends, so OnStateEnter must run before Tick.
        fireEffect = PoolManager.Pools["Effect"].Spawn(TYPE_EFFECT.FIRE_EFFECT.ToString()).GetComponent<FireEffect>();
        fireEffect.Init(mArmy);
        mTimeLife = GameConfig.TimeFireBurn;
        mTime = 0;
        mTimeOneTurn = 0.5f;
    }
}
