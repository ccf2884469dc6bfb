/*
 * Drives a pooled arrow for either side. Init needs SetOwner to have run first. It reads the
 * owner's crit roll, picks damage and sprites, and looks for a magic-type unit of the other side
 * within twice the in-range distance. If one is found, the arrow flies a lobbed arc moved by the
 * SimulateProjectile coroutine; otherwise Update pushes it straight along its local left. Every
 * Update also tests for a hit on the opposing castle or units, returns straight arrows to the pool
 * once they pass their range, and steps the sprite animation. A hit deals damage and, for an
 * evolved owner, adds slow plus burn or poison according to the kind set by SetArrowType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public enum ArrowType
{
    Poison ,Wind , Thunder , Fire , Sand
}
public class ArrowControl : Army
{
    /// <summary>
    /// Child object that carries the SpriteRenderer and is tilted along the arc; the root transform
    /// holds position and facing.
    /// </summary>
    public GameObject arrowChild;
    public Sprite[] arraySprite;
    /// <summary>
    /// Launch point captured in Init; CheckDistance measures travel from it and SimulateProjectile
    /// takes the arc's distance from it.
    /// </summary>
    public Vector3 orgPosition;
    /// <summary>
    /// True when Init found a target to lob at; then the coroutine moves the arrow, and both the
    /// straight move in Update and the range check in CheckDistance are skipped.
    /// </summary>
    private bool mIsTargetPosition;
    Rigidbody2D rigbody2D;
    Vector3 eulerAngle;
    /// <summary>
    /// Running velocity used only to aim arrowChild during the arc; the root is moved from Vx, Vy
    /// and elapsed time instead.
    /// </summary>
    Vector3 velocity;
    public Vector3 target;
    float angle;
    private Army mTargetObject;
    /// <summary>
    /// Launch angle in degrees and downward pull for the arc; at 45 degrees sin(2θ) is 1, so the
    /// squared launch speed is simply distance times gravity.
    /// </summary>
    public float firingAngle = 45.0f;
    public float gravity = 40f;
    int mLevel;
    /// <summary>
    /// Set through SetArrowType; only Fire and Poison add an effect on hit.
    /// </summary>
    ArrowType mArrowType;
    public ArrowControl()
    {
    }
    void Update()
    {
        // Outside Run and Tutorial the arrow goes back to the pool at once.
        if (GameManager.Instance.gameState != GameState.Playing  &&   GameManager.Instance.gameState!=GameState.Tutorial )
        {
            PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
            gameObject.SetActive(false);
            return;
        }
        if (!mIsTargetPosition)
        {
            // Player arrows have the root turned 180 about y, so local left points toward +x, the
            // way player units walk; enemy arrows keep 0 and travel toward -x.
            transform.Translate(Vector3.left * GameConfig.SPEED_ARROW * Time.deltaTime * GameManager.Instance.gameSpeed);
        }
        // The hit test runs before the range check; an arrow despawned by a hit is then inactive,
        // and CheckDistance's activeSelf check skips it.
        CheckDistanceCollision();
        CheckDistance();
        PlayAnimation(arraySpriteAttack);
    }
    /// <summary>
    /// Must be called before Init, which reads mOwner.SpecSkill() and later passes mOwner to
    /// TakeDamage.
    /// </summary>
    public override void SetOwner(Army owner)
    {
        mOwner = owner;
    }
    public override void Init(OBJECT_TYPE type, Army_Infor infor, bool isBoss = false)
    {
        mSpriteRenderer = arrowChild.GetComponent<SpriteRenderer>();
        // Captured before the target search and the arc, both of which measure from it.
        orgPosition = transform.position;
        mTimeAnim = GameConfig.TIME_ANIM_SPEED_BERSERK;
        mIsTargetPosition = false;
        mTypeAttack = TypeAttack.Physic;
        gameObject.tag = "Arrow";
        mTypeArmy = TYPE_ARMY.ARROW;
        // Set before CheckDistanceWithMagicType, which decides from it which side's list to
        // search.
        mType = type;
        mSpeed = GameConfig.SPEED_ARROW;
        mDamage = infor.baseDamage;
        target = Vector3.zero;
        // Only a magic-type unit draws an arced shot; with none found, target stays Vector3.zero
        // and the arrow flies straight.
        mTargetObject = CheckDistanceWithMagicType();
        if (mTargetObject != null)
            target = mTargetObject.transform.position;
        if (mTargetObject != null)
            mIsTargetPosition = true;
        else
            mIsTargetPosition = false;
        gameObject.SetActive(true);
        if(mIsTargetPosition)
        {
            if (type == OBJECT_TYPE.MY_ARMY)
            {
                arrowChild.transform.localEulerAngles = new Vector3(0,0,-30);
            }
            else
               arrowChild.transform.localEulerAngles = new Vector3(0, 0, -30);
            Fire();
        }
        else
        {
            // Straight arrow: the root's facing and layer are set per side, and the child is
            // levelled to zero tilt.
            if (type == OBJECT_TYPE.MY_ARMY)
            {
                gameObject.layer = GameConfig.LAYER_ENEMY;
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
                gameObject.layer = GameConfig.LAYER_PLAYER;
            }
            arrowChild.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        // One crit roll per arrow: a true result doubles damage (base 30 becomes 60) and swaps in
        // the crit sprites.
        if (mOwner.SpecSkill())
        {
            mDamage =  infor.baseDamage * 2;
            arraySpriteAttack = GameManager.Instance.arraySpriteArrowCrit;
        }
        else
        {
            mDamage = infor.baseDamage ;
            arraySpriteAttack = GameManager.Instance.arraySpriteArrow;
        }
        // Reads the archer level under the key "Level_Army" followed by the ARCHERS enum name; a
        // missing key reads as 0.
        mLevel = PlayerPrefs.GetInt("Level_Army" + TYPE_ARMY.ARCHERS.ToString());
    }
    /// <summary>
    /// Only the first hit counts. The opposing castle is tested on x alone within 1 unit, then each
    /// active unit of the other side within 1 unit in x and within 1 (enemy arrows) or 2 (player
    /// arrows) in y. Arced arrows are tested too, every frame of their flight.
    /// </summary>
    void CheckDistanceCollision()
    {
        switch (mType)
        {
            case OBJECT_TYPE.ENEMY:

                if (Mathf.Abs(transform.position.x - GameManager.Instance.castle.transform.position.x) < 1)
                {
                    CollisionEnemy(GameManager.Instance.castle);
                    return;
                }
                else
                {
                    foreach (Army army in GameManager.Instance.listArmyActive)
                    {
                        if (Mathf.Abs(transform.position.x - army.transform.position.x) < 1)
                        {
                            if (Mathf.Abs(transform.position.y - army.transform.position.y) < 1)
                            {
                                CollisionEnemy(army);
                                return;
                            }
                        }
                    }
                }
               
                break;
            case OBJECT_TYPE.MY_ARMY:
                if (Mathf.Abs(transform.position.x - GameManager.Instance.castleEnemy.transform.position.x) < 1)
                {
                    CollisionEnemy(GameManager.Instance.castleEnemy);
                    return;
                }
                else
                {
                    foreach (Army enemy in GameManager.Instance.listEnemyActive)
                    {
                        if (Mathf.Abs(transform.position.x - enemy.transform.position.x) < 1)
                        {
                            if (Mathf.Abs(transform.position.y - enemy.transform.position.y) < 2)
                            {
                                CollisionEnemy(enemy);
                                return;
                            }
                        }
                    }
                }
                
                break;
        }
    }

    /// <summary>
    /// Arrows and thunder effects found in the lists are ignored, and the arrow keeps flying.
    /// </summary>
    void CollisionEnemy(Army other)
    {
        if (other.GetTypeArmy() != TYPE_ARMY.ARROW && other.GetTypeArmy() != TYPE_ARMY.EFFECT_THUNDER)
        {
            other.TakeDamage(mDamage, mTypeAttack,mOwner);
            // Evolved owner: the target is always slowed, and also burned for 40% or poisoned for
            // 20% of damage, truncated to int; 50 damage gives a burn of 20 or poison of 10.
            if (mOwner.GetEvolution())
            {
                other.Slow();
                if(mArrowType == ArrowType.Fire)
                {
                    other.FireBurn((int)(mDamage * 0.4f));
                }
                if(mArrowType == ArrowType.Poison)
                {
                    other.Poision((int)(mDamage * 0.2f));
                }

            }
            // Guard so an arrow already returned to the pool is not despawned a second time.
            if (gameObject.activeSelf)
            {
                PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
                gameObject.SetActive(false);
            }
        }


    }
    /// <summary>
    /// Straight arrows only: past DISTANCE_IN_RANGE from orgPosition they return to the pool; arced
    /// arrows are returned when the coroutine ends.
    /// </summary>
    public override void CheckDistance()
    {
        if ((transform.position - orgPosition).magnitude > GameConfig.DISTANCE_IN_RANGE && !mIsTargetPosition)
        {
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                    PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
                }
            }
        }
    }
    /// <summary>
    /// MAGIC, GANGDAS and PRIEST count as magic types; every other type gives false.
    /// </summary>
    private bool CheckMagicType(TYPE_ARMY type)
    {
        switch (type)
        {
            case TYPE_ARMY.MAGIC:
                return true;
            case TYPE_ARMY.GANGDAS:
                return true;
            case TYPE_ARMY.PRIEST:
                return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the first unit, in list order, of a magic type within twice DISTANCE_IN_RANGE on x
    /// alone, or null. Enemy arrows search the player's active list; all others search the enemy
    /// list.
    /// </summary>
    public Army CheckDistanceWithMagicType()
    {
        if (mType == OBJECT_TYPE.ENEMY)
        {
            foreach (Army x in GameManager.Instance.listArmyActive)
            {
                if (CheckMagicType(x.GetTypeArmy()))
                {
                    if (Mathf.Abs(transform.position.x - x.transform.position.x) < GameConfig.DISTANCE_IN_RANGE * 2)
                    {
                        return x;
                    }
                }
            }
        }
        else
        {
            foreach (Army x in GameManager.Instance.listEnemyActive)
            {
                if (CheckMagicType(x.GetTypeArmy()))
                {
                    if (Mathf.Abs(transform.position.x - x.transform.position.x) < GameConfig.DISTANCE_IN_RANGE * 2)
                    {
                        return x;
                    }
                }
            }
        }
        return null;
    }


    #region [Projectile physic.

    void Fire()
    {
        StartCoroutine(SimulateProjectile());
    }

    IEnumerator SimulateProjectile()
    {
        yield return new WaitForSeconds(0.0f);
        // Straight-line distance from the launch point to the target, with the height difference
        // included.
        float target_Distance = Vector3.Distance(orgPosition, target);

        // This is v² from the range rule R = v² sin(2θ) / g. Example: d 10, θ 45 and g 40 give v²
        // 400 and v 20, so Vx and Vy are about 14.14 and the flight lasts about 0.71 s.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Time to cover the distance at a constant horizontal speed; the loop below runs on
        // game-scaled time until this is spent.
        float flightDuration = target_Distance / Vx;


        // The root faces the target, then its y is forced to 0 for enemies and 180 for the player
        // so local left points at the other side; a Slerp from q to q yields q itself.
        Quaternion q = Quaternion.LookRotation(target - transform.position);
        if (mType == OBJECT_TYPE.ENEMY)
            q.eulerAngles = new Vector3(q.eulerAngles.x, 0, q.eulerAngles.z);
        else
            q.eulerAngles = new Vector3(q.eulerAngles.x, 180, q.eulerAngles.z);
        transform.rotation = Quaternion.Slerp(q, q, 3f * Time.deltaTime * GameManager.Instance.gameSpeed);

        velocity.x = Vx;
        velocity.y = Vy;
        velocity.z = 0;

        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {

            // For the first third of the flight the child's current tilt is kept; after that its z
            // tilt follows the accumulated velocity, plus 10 degrees for enemy arrows.
            if (elapse_time >= flightDuration / 3f)
            {
                angle = Mathf.Atan2(velocity.x, velocity.y) * Mathf.Rad2Deg;
                eulerAngle = arrowChild.transform.localEulerAngles;
                if (mType == OBJECT_TYPE.ENEMY)
                    eulerAngle.z = angle + 10;
                else
                    eulerAngle.z = angle;
            }

            else
            {
                angle = Mathf.Atan2(velocity.x, -velocity.y) * Mathf.Rad2Deg;
                eulerAngle = arrowChild.transform.localEulerAngles;
            }
            if (mType == OBJECT_TYPE.MY_ARMY)
            {
                // Both sides move along local -x by Vx, and vertically by Vy minus gravity times
                // elapsed time, scaled by frame time and game speed.
                transform.Translate(-Vx * Time.deltaTime * GameManager.Instance.gameSpeed, (Vy - gravity * elapse_time) * Time.deltaTime * GameManager.Instance.gameSpeed, 0);

                velocity.y += (Vy - gravity * elapse_time) * Time.deltaTime * GameManager.Instance.gameSpeed;
                velocity.x += (Vx) * Time.deltaTime * GameManager.Instance.gameSpeed;
            }
            else
            {
                transform.Translate(-Vx * Time.deltaTime * GameManager.Instance.gameSpeed, (Vy - gravity * elapse_time) * Time.deltaTime * GameManager.Instance.gameSpeed, 0);

                velocity.y += (Vy - gravity * elapse_time) * Time.deltaTime * GameManager.Instance.gameSpeed;
                velocity.x -= (Vx) * Time.deltaTime * GameManager.Instance.gameSpeed;
            }
            q.eulerAngles = eulerAngle;
            // The child eases toward the target tilt at 8 times scaled delta per frame rather than
            // snapping.
            arrowChild.transform.localRotation = Quaternion.Slerp(arrowChild.transform.localRotation, q, 8f * Time.deltaTime * GameManager.Instance.gameSpeed);
            elapse_time += Time.deltaTime * GameManager.Instance.gameSpeed;

            yield return null;
        }

        // Flight over: the arrow returns to the pool whether or not it hit.
        PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Advances on game-scaled time; once past mTimeAnimPerFrame it steps one frame and resets the
    /// timer, wrapping after the last frame, so three frames play 0, 1, 2, 0.
    /// </summary>
    private void PlayAnimation(Sprite[] arraySprite)
    {
        mTimeAnim += Time.deltaTime * GameManager.Instance.gameSpeed;
        if (mTimeAnim > mTimeAnimPerFrame)
        {
            if (mIndexFrame >= arraySprite.Length - 1)
            {
                mIndexFrame = 0;
            }
            else
                mIndexFrame += 1;
            mSpriteRenderer.sprite = arraySprite[mIndexFrame];
            mTimeAnim = 0;
        }
    }

    /// <summary>
    /// Must be set before a hit for burn or poison to apply; the kind is read only in
    /// CollisionEnemy.
    /// </summary>
    public void SetArrowType(ArrowType type)
    {
        mArrowType = type;
    }
    #endregion
}
