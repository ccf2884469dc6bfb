/*
 * Moves the object every frame along a direction fixed at Start, at speed units per second. It can
 * optionally add a gravity drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {
    private Vector3 dir;
    public float speed = 30;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;
    public bool gravity;

    void Start()
    {
        // Random angles are normalized, masked per component by axis and offset by baseDir. With
        // the default forward axis, only z survives.
        dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
        dir.Scale(axis);
        dir = dir + baseDir;
    }

    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);

        if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
    }
}
