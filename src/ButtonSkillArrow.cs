/*
 * Cooldown button for a castle arrow-volley skill. Update fills the cooldown in game time and
 * holds it while the game is paused. When the cooldown ends it shows the ready effect, and in a
 * tutorial it also shows a hint and pauses the game. Click calls castle.Attack, restarts the
 * cooldown, returns the tutorial state, and starts a self-rescheduling Invoke chain. That chain
 * spawns 15 waves of 50 pooled arrows.
 */
using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkillArrow : MonoBehaviour {

    public Image imageDelay;
    public GameObject imageCanActive;
    public Text txtTutorial;

    /// <summary>
    /// Cooldown length in game-time seconds, compared against mTime.
    /// </summary>
    public int timeDelay;
    private float mTime;
    private bool isDelay;
    /// <summary>
    /// Set only when Init runs during a tutorial and cleared by the first Click, so the pause below
    /// can happen once per Init.
    /// </summary>
    private bool mIsTutorial;

    private int mIndexEffect;

    public void Init()
    {
        txtTutorial.gameObject.SetActive(false);
        imageCanActive.SetActive(false);
        imageDelay.gameObject.SetActive(true);
        isDelay = true;
        mTime = 0;

        mIsTutorial = false;
        if (GameManager.Instance.gameState == GameState.Tutorial) {
            mIsTutorial = true;
        }
    }

    private void Update()
    {
        // The Pause state freezes the cooldown, including the pause this script sets itself while
        // the hint waits.
        if (isDelay && GameManager.Instance.gameState != GameState.Pause)
        {
            mTime += Time.deltaTime * GameManager.Instance.gameSpeed;
            if (mTime >= timeDelay)
            {
                mTime = 0;
                isDelay = false;
                imageDelay.gameObject.SetActive(false);
                imageCanActive.SetActive(true);

                if (GameManager.Instance.gameState == GameState.Tutorial) {
                    txtTutorial.gameObject.SetActive(true);
                    if (mIsTutorial) {
                        GameManager.Instance.gameState = GameState.Pause;
                    }
                }
            }
            else
            {
                // The image drains from 1 to 0; with timeDelay 10 and mTime 2.5 it shows 0.75.
                imageDelay.fillAmount = 1 - (mTime / timeDelay);
            }
        }
    }

    public void Click()
    {
        if (isDelay) {
            return;
        }
        imageCanActive.SetActive(false);
        GameManager.Instance.castle.Attack();
        isDelay = true;
        imageDelay.gameObject.SetActive(true);
        // A visible hint means the tutorial pause may be active, so the Tutorial state is restored
        // here.
        if (txtTutorial.gameObject.activeSelf) {
            txtTutorial.gameObject.SetActive(false);
            if (mIsTutorial) {
                GameManager.Instance.gameState = GameState.Tutorial;
                mIsTutorial = false;
            }
        }
        mIndexEffect = 0;

        Invoke("ActiveEffectSkill", 0);
    }

    public void ActiveEffectSkill() {
        // The counter rises before the test, so calls 1 to 15 spawn waves and the 16th stops the
        // chain.
        mIndexEffect++;
        if (mIndexEffect > 15) {
            // CancelInvoke stops every pending Invoke on this component.
            CancelInvoke();
            return;
        }
        ArrowCastleControl mSkill;
        Vector3 mPosition = GameManager.Instance.positionInitPlayer.transform.position;
        // Each wave starts 7 units left of the player spawn point, at height 7.
        mPosition.y = 7f;
        mPosition.x -= 7f;
        for (int i = 0; i < 50; i++)
        {
            // The integer Random.Range gives 1 to 4, and the step grows with i; at i = 10 the step
            // is 0.2 to 0.8, so arrows spread wider to the right.
            mPosition.x += i * UnityEngine.Random.Range(1, 5) * 0.02f;
            mSkill = PoolManager.Pools["Pool"].Spawn(TYPE_EFFECT.ARROW_EFFECT.ToString()).GetComponent<ArrowCastleControl>();
            mSkill.transform.position = mPosition;
            // The integer overload gives speeds from 15 to 19.
            mSkill.speed = UnityEngine.Random.Range(15, 20);
            mSkill.Init();
            mSkill.transform.gameObject.SetActive(true);
        }
        // The next wave comes 0, 0.1, 0.2 or 0.3 seconds later, divided by gameSpeed.
        Invoke("ActiveEffectSkill", UnityEngine.Random.Range(0, 4) * 0.1f / GameManager.Instance.gameSpeed);
    }
}
