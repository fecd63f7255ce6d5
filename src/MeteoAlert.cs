/*
 * Toggles the parent every 0.05 seconds, playing the alert sound each time it turns on, and
 * destroys its own object after the eleventh toggle.
 */
using UnityEngine;

public class MeteoAlert : MonoBehaviour {

    [SerializeField]
    private GameObject parent;

    private float blinkTime;
    private int bCount;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        blinkTime += Time.deltaTime;
        if (blinkTime > 0.05f) {
            blinkTime = 0;
            bCount++;
            parent.SetActive(!parent.activeSelf);
            if (parent.activeSelf) {
                AudioManager.Se(SeData.Alert);
            }
            if(bCount > 10) {
                Destroy(gameObject);
            }
        }
	}
}
