/*
 * Counts 3, 2, 1, 0 at one-second steps while the ring drains from full to empty over each second;
 * when the count drops below zero it runs the registered callbacks once and clears them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountRing : MonoBehaviour {
    private System.Action countEndCallback;

    private float timeElapsed;
    private int count;

    [SerializeField]
    private Text countTx;
    [SerializeField]
    private Image ring;


	// Use this for initialization
	void Start () {
        count = 3;
        timeElapsed = 0f;
        countTx.text = count.ToString();
	}
	
	// Update is called once per frame
	void Update () {
        if (count < 0) {
            return;
        }

        timeElapsed += Time.deltaTime;
        if (timeElapsed >= 1f) {
            count--;
            if (count < 0) {
                countEndCallback();
                countEndCallback = null;
            }
            else {
                countTx.text = count.ToString();
            }
            timeElapsed = 0f;
        }

        ring.fillAmount = 1f - timeElapsed;
	}

    public void SetCallBack(System.Action callback) {
        // Callbacks are added with += rather than replaced, so registering twice before the end
        // runs both.
        countEndCallback += callback;
    }
}
