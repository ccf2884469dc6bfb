/*
 * Toggles a skill panel. Init hides the panel if it is active, or shows it and plays "FadeIn";
 * each call also hides the tutorial text. DeActive only plays "FadeOut", and HidePanel deactivates
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSkillControl : MonoBehaviour {

    public Animator animator;
    public GameObject txtTutorial;

    public void Init()
    {
        txtTutorial.SetActive(false);
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            animator.Play("FadeIn");
        }
    }

    public void DeActive() {
        animator.Play("FadeOut");
    }

    public void HidePanel() {
        txtTutorial.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void InitTutorial() {
        txtTutorial.SetActive(true);
    }
}
