/*
 * Polls the attached ParticleSystem every half second. Once it and its children hold no live
 * particles, it deactivates or destroys the object, depending on OnlyDeactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
    public bool OnlyDeactivate;
    IEnumerator CheckIfAlive()
    {
        for (; ; )
        {
            yield return new WaitForSeconds(0.5f);
            if(!this.GetComponent<ParticleSystem>().IsAlive(true))
            {
                if(OnlyDeactivate)
                    this.gameObject.SetActive(false);
                else
                    GameObject.Destroy(this.gameObject);

                break;
            }
        }
    }
    void OnEnable()
    {
        // Restarting on each enable lets a deactivated effect resume checking when it is reused.
        StartCoroutine("CheckIfAlive");
    }
}
