/*
 * Swings a finger back and forth along the bar on a sine of time since level load; Remove fades
 * the bar's CanvasGroup out and then destroys the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllBar : MonoBehaviour {

    [SerializeField]
    private GameObject finger;

    private float barW;

	// Use this for initialization
	void Start () {
        // The swing reaches 60% of half the bar's width; for example, a 500-wide bar moves the
        // finger 150 units to each side.
        barW = Mathf.Abs(GetComponent<RectTransform>().sizeDelta.x / 2f) *0.6f;
	}
	
	// Update is called once per frame
	void Update () {
        finger.transform.localPosition = new Vector3(Mathf.Sin(Time.timeSinceLevelLoad) * barW, finger.transform.localPosition.y);
	}

    public void Remove() {
        StartCoroutine("Fadeout");
    }

    private IEnumerator Fadeout() {
        CanvasGroup g = GetComponent<CanvasGroup>();
        while (g.alpha > 0) {
            // At 0.05 per frame, the fade ends after about 20 frames.
            g.alpha -= 0.05f;
            yield return null;
        }
        Destroy(gameObject);
    }
}
