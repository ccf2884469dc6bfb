/*
 * Destroys this object in the first frame after its last child is gone.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {
    private void Update()
    {
        if (transform.childCount == 0) Destroy(gameObject);
    }
}
