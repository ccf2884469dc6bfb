/*
 * A trigger collider that passes enter and exit events from player-layer or enemy-layer objects to
 * its army's Collision and ExitCollider. It can be switched on and off.
 */
using UnityEngine;

public class ArmyRange : MonoBehaviour
{
	Collider2D mCollider;

	public Army army;

	void Awake()
	{
		mCollider = gameObject.GetComponent<Collider2D>();
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.layer == GameConfig.LAYER_ENEMY || other.gameObject.layer == GameConfig.LAYER_PLAYER)
		{
			army.Collision(other);
		}
	}

	 void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.layer == GameConfig.LAYER_ENEMY || other.gameObject.layer == GameConfig.LAYER_PLAYER)
		{
			army.ExitCollider(other);
		}
	}	

	public void TurnOffRange()
	{
		mCollider.enabled = false;
	}

	public void TurnOnRange()
	{
		mCollider.enabled = true;
	}
}
