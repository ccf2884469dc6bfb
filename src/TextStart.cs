/*
 * Hides the start text and, only on the first call after isStartGame is set, switches the game to
 * Playing.
 */
using UnityEngine;

public class TextStart : MonoBehaviour
{
    public void Play()
    {
        if (GameManager.Instance.isStartGame)
        {
            GameManager.Instance.gameState = GameState.Playing;
            GameManager.Instance.isStartGame = false;

        }
        this.gameObject.SetActive(false);

    }
}
