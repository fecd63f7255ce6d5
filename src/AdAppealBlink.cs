/*
 * Blinks a target in bursts: after a three-second pause the counter resets to 0, then the target
 * toggles every 0.14 seconds, and six toggles bring it back to its starting state.
 */
using UnityEngine;

public class AdAppealBlink : MonoBehaviour {

    [SerializeField]
    private GameObject target;

    private float timeElapsed;
    private int count;

	// Use this for initialization
	void Start () {
        // Starting above 6 sends the first frames down the pause branch, so the first burst begins
        // after three seconds.
        count = 10;
	}
	
	// Update is called once per frame
	void Update () {
        timeElapsed += Time.deltaTime;

        if(count < 6) {
            if(timeElapsed > 0.14f) {
                timeElapsed = 0;
                count++;
                target.SetActive(!target.activeSelf);
            }
        }
        else {
            if(timeElapsed > 3f) {
                timeElapsed = 0;
                count = 0;
            }
        }
	}
}
