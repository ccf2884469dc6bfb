/*
 * On click, passes its configured army type to GameManager.InitEnemy.
 */
using UnityEngine;
public class EnemyInit : MonoBehaviour {
	public TYPE_ARMY typeArmy;
	public void Click() {
		GameManager.Instance.InitEnemy(typeArmy);
	}
}
