/*
 * Picks one of three background and decoration themes from the current level and applies it to
 * every listed sprite renderer.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
    public SpriteRenderer[] arrSpriteRenderBG;
    public SpriteRenderer[] arrSpriteRenderDC;
    public Sprite[] arraySpriteBackground;
    public Sprite[] arraySpriteDeco;

    public void Init()
    {
        // Levels above 30 use index 2, 16 to 30 use index 1, and 15 or below use index 0; level 16
        // gives 1 and level 31 gives 2, so both sprite arrays need at least three entries.
        if (GameManager.Instance.level > 30)
        {
            for (int i = 0; i < this.arrSpriteRenderBG.Length; i++)
            {
                this.arrSpriteRenderBG[i].sprite = arraySpriteBackground[2];
            }
            for (int i = 0; i < this.arrSpriteRenderDC.Length; i++)
            {
                this.arrSpriteRenderDC[i].sprite = arraySpriteDeco[2];
            }
        }
        else if (GameManager.Instance.level > 15)
        {
            for (int i = 0; i < this.arrSpriteRenderBG.Length; i++)
            {
                this.arrSpriteRenderBG[i].sprite = arraySpriteBackground[1];
            }
            for (int i = 0; i < this.arrSpriteRenderDC.Length; i++)
            {
                this.arrSpriteRenderDC[i].sprite = arraySpriteDeco[1];
            }
        }
        else
        {
            for (int i = 0; i < this.arrSpriteRenderBG.Length; i++)
            {
                this.arrSpriteRenderBG[i].sprite = arraySpriteBackground[0];
            }
            for (int i = 0; i < this.arrSpriteRenderDC.Length; i++)
            {
                this.arrSpriteRenderDC[i].sprite = arraySpriteDeco[0];
            }
        }
    }
}
