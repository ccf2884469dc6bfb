/*
 * Forwards touch begin, move and end to one registered TouchInterface, using the first touch's
 * screen position.
 */
using UnityEngine;

public class TouchListener : MonoBehaviour
{
    TouchInterface touchInterface;

    public void Update()
    {

        // Each event needs both the matching mouse-button state and at least one active touch, and
        // nothing is sent while no interface is registered.
        if (Input.GetMouseButtonDown(0) && touchInterface != null && Input.touchCount >= 1)
        {
            touchInterface.OnTouchBegin(Input.touches[0].position.x, Input.touches[0].position.y);
        }

        if (Input.GetMouseButton(0) && touchInterface != null && Input.touchCount >= 1)
        {
            touchInterface.OnTouchMove(Input.touches[0].position.x, Input.touches[0].position.y);
        }

        if (Input.GetMouseButtonUp(0) && touchInterface != null && Input.touchCount >= 1)
        {
            touchInterface.OnTouchEnd(Input.touches[0].position.x, Input.touches[0].position.y);
        }
    }

    public void Register(TouchInterface _touchInterface)
    {
        touchInterface = _touchInterface;
    }

    public void RemoveRegister()
    {
        touchInterface = null;
    }
}
