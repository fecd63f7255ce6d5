/*
 * Displays a coin count; AnimationCoin moves the text from the value it shows to a new one over 61
 * frames, playing a coin sound each frame, and then vibrates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountDownText : MonoBehaviour {
    private Text tx;


    private int currentCoin;

    // Use this for initialization
    void Start () {
        tx = GetComponent<Text>();
		
	}


    public void AnimationCoin(int newCoin) {
        currentCoin = newCoin;

        StopCoroutine("UpdateCoinAnimation");
        StartCoroutine("UpdateCoinAnimation");
    }

    private IEnumerator UpdateCoinAnimation() {
        // Reading the start value back from the shown text, with commas removed, lets a restarted
        // animation continue from the last value drawn.
        int oldCoin = int.Parse(tx.text.Replace(",", string.Empty));
        float time = 60f;
        while (time >= 0) {
            // The fraction falls from 1 to 0; for example, going from 100 to 160 shows 130 at time
            // 30.
            SetIntWithFormat(Mathf.RoundToInt(Mathf.Lerp(currentCoin, oldCoin, (time / 60f))));
            AudioManager.Se(SeData.Coin);
            yield return null;
            time--;
        }
        SetIntWithFormat(currentCoin);
        AudioManager.ShortVibe();
    }

    public void SetIntWithFormat(int i) {
        i = DataManager.AdjustCoin(i);
        tx.text = LanguageManager.GetPortalCoinTx(i);
    }

    public string text { 
        get { return tx.text; }
        set { tx.text = value; }
    }
}
