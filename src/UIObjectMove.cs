/*
 * Tweens a UI element in or out with DOTween, optionally moving its anchored position between
 * posSource and posDes, fading the alpha of its Image or Text, and scaling it up from zero on
 * fade-in. The optional callback is attached to the move tween when isMove is set and to the fade
 * tween otherwise, so it fires only if one of those tweens runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class UIObjectMove : MonoBehaviour {
	public Transform posDes;
	public Transform posSource;	
	public float timeFadeIn;
	public float timeFadeOut;
	public Image img;
	public Text text;
	public Color colorSource;
	public Color colorDes;
	public bool useAlpha;
	public bool usingText;
	public bool isMove;
	public bool isScale;
	private GameConfig.FadeInCallBack fadeInCallBack;
	private GameConfig.FadeInCallBack fadeOutCallBack;
	private bool mIsFadeIn;
	private bool mIsFadeOut;
	private bool mIsStop;
	private float speedFadeIn;
	private float speedFadeOut;
	private bool mIsDeActive;
	private bool mIsCallBack;
	public bool EqualColor(Color color1, Color color2) {
		// Only the alpha channels are compared, within 0.2; for example, alpha 0.5 and 0.65 count
		// as equal whatever the RGB values.
		if (Mathf.Abs (color2.a - color1.a) <= 0.2f) {
			return true;
		}
		return false;
	}
	public void FadeIn(bool isDeActive = false, TweenCallback callBack = null) {
		if (isMove) {
			// The world position is snapped to the source marker first, then the anchored position
			// tweens to the destination marker's anchored position.
			transform.position = posSource.transform.position;
			gameObject.GetComponent<RectTransform> ().DOAnchorPos (posDes.GetComponent<RectTransform> ().anchoredPosition, timeFadeOut).SetEase (Ease.OutFlash).OnComplete (callBack);
			if (useAlpha) {
				if (usingText) {
					text.DOFade (colorDes.a, timeFadeIn);
				} else
					img.DOFade (colorDes.a, timeFadeIn);
			}
		} else {
			if (useAlpha) {
				if (usingText) {
					text.DOFade (colorDes.a, timeFadeIn).OnComplete (callBack);
				} else
					img.DOFade (colorDes.a, timeFadeIn).OnComplete (callBack);
			}
		}

		if (isScale) {
			// Scale is reset to zero and tweened to one, so every scaled fade-in starts invisible.
			transform.localScale = Vector3.zero;
			transform.DOScale (1, timeFadeIn).SetEase (Ease.InOutElastic);
		}
	}
	public void FadeOut(bool isDeActive = false, TweenCallback callBack = null) {
		if (isMove) {
			transform.position = posDes.transform.position;
			gameObject.GetComponent<RectTransform> ().DOAnchorPos (posSource.GetComponent<RectTransform> ().anchoredPosition, timeFadeOut).SetEase (Ease.OutFlash).OnComplete (callBack);
			if (useAlpha) {
				if (usingText) {
					// Fade-out always targets alpha 0, whatever colorSource holds.
					text.DOFade (0, timeFadeOut);
				} else
					img.DOFade (0, timeFadeOut);
			}
		} else {
			if (useAlpha) {
				if (usingText) {
					text.DOFade (0, timeFadeOut).OnComplete (callBack);
				} else
					img.DOFade (0, timeFadeOut).OnComplete (callBack);
			}
		}
	}
	public void TextFadeOut()
	{
		// Each call takes a single Lerp step, 8% of the way here and 10% in TextFadeIn, so these
		// methods must be called repeatedly, such as once per frame, to approach the target color.
		text.color = Color.Lerp (text.color, colorSource, 0.08f);
	}
	public void TextFadeIn() {
		text.color = Color.Lerp (text.color, colorDes, 0.1f);
	}
}
