/*
 * After Blink starts it, Update toggles the target every 0.25 seconds, and the sixth toggle calls
 * SetActive(false), which ends the blinking and hides the target.
 */
using UnityEngine;

public class AttackLvUpBlink : MonoBehaviour {

    [SerializeField]
    private GameObject target;


    private bool isBlinking;
    private float timeElapsed;
    private int count;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (!isBlinking) {
            return;
        }

        timeElapsed += Time.deltaTime;
        if (timeElapsed >= 0.25f) {
            timeElapsed = 0f;
            target.SetActive(!target.activeSelf); 
            count++;
            if (count >= 6) {
                SetActive(false);
            }
        }


	}


    public void Blink() {
        isBlinking = true;
        timeElapsed = 0f;
        count = 0;
    }

    /// <summary>
    /// Clearing isBlinking first means a call during a blink stops it, so the state set here is not
    /// toggled afterward.
    /// </summary>
    public void SetActive(bool isActive) {
        isBlinking = false;
        target.SetActive(isActive);
    }

}
