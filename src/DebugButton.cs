/*
 * Holds a debug button's click event and a handler keyed by debug button type. ClickEvent raises
 * OnPressed to its subscribers. OnPressedEvent prints a message for the increase type and does
 * nothing for the decrease type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DebugButton : MonoBehaviour {
    private GameObject _obj;

    public event Action OnPressed;

    /// <summary>
    /// Raises OnPressed for whatever handlers have subscribed.
    /// </summary>
    public void ClickEvent() {
        OnPressed();
    }
    
    private void Awake() {
    }

    public void OnPressedEvent(GameObject value, DebugManager.DebugButtonType type)
    {
        switch (type)
        {
            case DebugManager.DebugButtonType.INCREASE_BUTTON:
                print("TYPE OF INT32");
                break;
            case DebugManager.DebugButtonType.DECREASE_BUTTON:
                {
                    break;
                }
        }
    }
}
