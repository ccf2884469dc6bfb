/*
 * Shows the rate-us panel by activating its object in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRateUs : MonoBehaviour {

    public void Init()
    {
        gameObject.SetActive(true);
    }
}
