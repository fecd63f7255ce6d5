/*
 * Blink hides the target for 0.1 seconds, then shows it again and plays the coin sound; each call
 * first stops the earlier coroutine, so rapid calls never overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinGetBlink : MonoBehaviour {

    [SerializeField]
    private GameObject target;


	// Use this for initialization
	void Start () {
		
	}

    public void Blink() {
        StopCoroutine("Blinking");
        StartCoroutine("Blinking");
    }

    private IEnumerator Blinking() {
        target.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        target.SetActive(true);
        AudioManager.Se(SeData.Coin);
    }

}
