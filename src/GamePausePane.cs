/*
 * Active shows the pane with both the go and back buttons, while Tutorial hides both and starts
 * the count ring; the ring's end callback, ShowGoBtn, then reveals only the go button and hides
 * the ring.
 */
using UnityEngine;

public class GamePausePane : MonoBehaviour {

    [SerializeField]
    private GameObject goBtn;
    [SerializeField]
    private GameObject backBtn;
    [SerializeField]
    private CountRing countRing;

    // Use this for initialization
    void Start () {
		
	}

    public void Tutorial() {
        gameObject.SetActive(true);
        goBtn.SetActive(false);
        backBtn.SetActive(false);

        countRing.gameObject.SetActive(true);
        countRing.SetCallBack(ShowGoBtn);
    }

    public void ShowGoBtn() {
        goBtn.SetActive(true);
        countRing.gameObject.SetActive(false);
    }

    public void Active() {
        gameObject.SetActive(true);
        goBtn.SetActive(true);
        backBtn.SetActive(true);
        countRing.gameObject.SetActive(false);
    }

    public void Disactive() {
        gameObject.SetActive(false);
    }
	
}
