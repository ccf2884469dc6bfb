/*
 * A pooled visual arrow for the boss volley. It flies along its local left, tilted by Init, until
 * it drops below a random height near the enemy spawn line. Then it shows sprite 3, waits one
 * game-speed-scaled second, and despawns.
 */
using UnityEngine;

public class ArrowCastleControl : MonoBehaviour
{
	public float speed;
	public SpriteRenderer sprite;
	bool mIsDeactive;
	float mTime;

	float mTimeAnimation;
	float mLimitY;
	int mIndexFrame;
	// Update is called once per frame
	void Update()
	{
		if (mIsDeactive)
		{
			mTime += Time.deltaTime * GameManager.Instance.gameSpeed;
			if (mTime >= 1)
			{
				gameObject.SetActive(false);
				PathologicalGames.PoolManager.Pools["Pool"].Despawn(transform);
				mIsDeactive = false;
				mTime = 0;
			}
		}
		else
		{
			Run();
			Collision();
		}
	}

	private void Run()
	{
		transform.Translate(Vector3.left * speed * Time.deltaTime * GameManager.Instance.gameSpeed);
	}

	private void Collision()
	{
		if(transform.position.y <= mLimitY)
		{
			// Switches to the landed sprite and stops movement, since Update now only counts down.
			sprite.sprite = GameManager.Instance.arraySpriteArrowCrit[3];
			mIsDeactive = true;
		}
	}
	public void PlayAnimation()
	{
		mTimeAnimation += Time.deltaTime * GameManager.Instance.gameSpeed;
		if (mTimeAnimation >= GameConfig.TIME_PER_FRAME)
		{
			mIndexFrame += 1;
			if (mIndexFrame >= 2)
			{
				mIndexFrame = 0;
			}
			sprite.sprite = GameManager.Instance.arraySpriteArrowCrit[mIndexFrame];
			mTimeAnimation = 0;
		}

	}

	public void Init()
	{
		transform.localEulerAngles = new Vector3(0, 0, 130);
		sprite.sprite = GameManager.Instance.arraySpriteArrowCrit[4];
		// Each arrow lands at a random height between the enemy spawn y and one unit below it.
		mLimitY = GameManager.Instance.positionInitEnemy.transform.position.y - Random.Range(0f, 1f);
	}
}
