using UnityEngine;
using UnityEngine.UI;

public class DailyBonusPopUp : MonoBehaviour {
	[SerializeField]
	private GameObject[] check;
	[SerializeField]
	private Image[] waku;

	// Use this for initialization
	void Start () {
		
	}

	public void Show() {
		gameObject.SetActive (true);
		// The bonus type is 1-based; earlier days get a check and the current day gets the frame.
		int type = LoginBonusManager.GetBonusType() - 1;
		Debug.Log (type);
		for (int i = 0; i < waku.Length; i++) {
			// The check array must be at least as long as waku.
			check [i].SetActive(type > i);
			waku [i].enabled = (type == i);
		}
	}

	public void Hide() {
		gameObject.SetActive (false);
		int type = LoginBonusManager.GetBonusType() - 1;
		// The review prompt shows once, when closing on bonus type 6 before it was ever shown, then
		// is recorded.
		if(type == 5 && !DataManager.WasReview(DataManager.Review.DailyBonus)){ 
            PopUpManager.ShowReview();
            DataManager.PopedReview(DataManager.Review.DailyBonus);
        }
	}
}
