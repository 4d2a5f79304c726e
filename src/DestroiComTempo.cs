/*
 * Removes its GameObject a set number of seconds after each enable, either deactivating it when
 * desativa is set or destroying it, and resetTime restarts that countdown from zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroiComTempo : MonoBehaviour {

    public bool desativa;
    public float tempo;

    private void OnEnable() {
        StartCoroutine("destroi");
    }

  
    IEnumerator destroi() {
        yield return new WaitForSeconds(tempo);
        if (desativa) {
            this.gameObject.SetActive(false);
        }else {
            Destroy(this.gameObject);
        }
    }

    public void resetTime() {
        StopAllCoroutines();
        StartCoroutine("destroi");
    }
}
