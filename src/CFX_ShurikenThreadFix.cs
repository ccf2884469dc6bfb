/*
 * On enable, disables emission on every particle system in this hierarchy. One frame later, it
 * re-enables emission and replays each system together with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
    private ParticleSystem[] systems;
    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var system in systems)
            system.enableEmission = false;
        StartCoroutine("WaitFrame");
    }


    IEnumerator WaitFrame()
    {
        // A null yield resumes the coroutine on the next frame.
        yield return null;
        foreach (ParticleSystem system in systems) {
            system.enableEmission = true;
            system.Play(true);
        }
    }
}
