/*
 * Builds and refreshes the rocket-selection portal screen. Start lays out one frame per rocket in
 * a four-column grid, takes each rocket's body out of its loaded prefab to show it over its frame,
 * and saves each body's material. SetRocketFrame then swaps that material with the lock material
 * and sets each frame's state from unlock status, selection and coins. Popup accept, purchase
 * restore and rewarded-ad callbacks feed back into UpdateCoinStatus or UpdateRockets.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class PortalUiController : MonoBehaviour {
    [SerializeField] private RocketInfoPane rocketInfoPane;
    [SerializeField] private GameBtnPane gameBtnPane;
    [SerializeField] private GameObject header;
    [SerializeField] private GameObject rocketFrameOrigin;
	[SerializeField] private GameObject rocketSelectPane;
	[SerializeField] private GameObject rocketSelectBackPane;
	[SerializeField] private PortalController pc;
	[SerializeField] private CountDownText coinTx;
	[SerializeField] private Material unlockRocketMat;

	/// <summary>
	/// rocketFrames, rockets and rocketMats are parallel arrays indexed by rocket id, all filled in
	/// Start; SetRocketFrame needs all three set first.
	/// </summary>
	private RocketFrame[] rocketFrames;
	[SerializeField] private SettingPane settingPane;
	private GameObject[] rockets;
	private Material[] rocketMats;

    void Start(){
		SetSafeArea();
		settingPane.Disactive();
		ChangeGameBtnByDifficulty();
		rocketInfoPane.PortalUiController = this;

		// roketレンダラ作成
		rockets = new GameObject[RocketManager.Length];
		rocketFrames = new RocketFrame[RocketManager.Length];
		rocketMats = new Material[RocketManager.Length];
		for (int i = 0; i < RocketManager.Length; i++)
		{
			// ロケットの枠を作成
			GameObject rocketFrame = Instantiate(rocketFrameOrigin, rocketSelectPane.transform);
			// Four columns 160 apart: x runs -240, -80, 80, 240 and each row of four drops by 160,
			// so rocket 5 lands at (-80, 0).
			rocketFrame.transform.localPosition = new Vector3((i % 4 * 160) - 240f, 160 - (i / 4) * 160);
			rocketFrame.name = "RocketFrame:" + i;
			// Copy of the loop index, because a lambda that captured i itself would see its final
			// value whenever any button is clicked.
			int rocketId = i;
			rocketFrame.GetComponent<Button>().onClick.AddListener(() => OnTapRocket(rocketId));
			rocketFrames[i] = rocketFrame.GetComponent<RocketFrame>();
			rocketFrames[i].SetWeaponIcon(RocketManager.GetData(rocketId).AttackType);
			// The back is moved to a separate pane but keeps unit scale and the frame's local
			// position, so it lines up behind the frame.
			rocketFrames[i].Back.transform.SetParent(rocketSelectBackPane.transform);
			rocketFrames[i].Back.transform.localScale = new Vector3(1, 1, 1);
			rocketFrames[i].Back.transform.localPosition = rocketFrames[i].transform.localPosition;

			// ロケットを作成
			GameObject origin = RocketManager.LoadRocket(rocketId);
			rockets[i] = origin.GetComponent<Rocket>().Body;
			// The body is reparented before its origin is destroyed, so it survives that Destroy.
			rockets[i].transform.SetParent(transform.parent);
			Destroy(origin);

			// The frame's position is used as a screen point, and the depth is the camera's
			// distance to the z = 0 plane.
			rockets[i].transform.position = Camera.main.ScreenToWorldPoint(
					new Vector3(
						rocketFrame.transform.position.x,
						rocketFrame.transform.position.y,
						-Camera.main.transform.position.z));

			// マテリアルを元に戻すために保存
			if (rockets[i].GetComponent<Renderer>() != null)
			{
				// The renderer lookup order here (own renderer first, then a child's) matches
				// SetRocketFrame, so the saved material goes back onto the same renderer.
				rocketMats[i] = rockets[i].GetComponent<Renderer>().material;
			}
			else
			{
				rocketMats[i] = rockets[i].GetComponentInChildren<Renderer>().material;
			}
		}

		// 見た目の更新
		SetCoinTx();
		SetRocketFrame();

        // コールバック登録
        PopUpManager.SetAcceptCallback(UpdateCoinStatus);
        // Restored purchases refresh both the coin count and the frames.
        SingletonMonoBehaviour<IapManager>.Instance.SetRestoreCallBack(UpdateRockets);

        if (LoginBonusManager.IsShowBonusPop) {
            PopUpManager.ShowDailyBonus();
        }
    }

    // iPhoneX対応
    void SetSafeArea(){
        RectTransform rt = header.GetComponent<RectTransform>();
        // Only when the safe area is shorter than the screen; the header's height delta becomes
        // the negative difference, e.g. screen 2000 and safe area 1900 give -100, with width delta
        // 0.
        if (Mathf.FloorToInt(Screen.height) != Mathf.FloorToInt(Screen.safeArea.height)){
			rt.sizeDelta = new Vector2(0f, Screen.safeArea.height - Screen.height);
		}
    }

    // 他アプリから復帰させた時も対応するために必要 
    private void OnApplicationFocus(bool hasFocus){
        if(hasFocus){
            SetSafeArea();
        }
    }

    public void UpdateRockets(){
		UpdateCoinStatus();
		SetRocketFrame();
    }

    public void GoMovieAd(string Scene){
        AudioManager.Click();
		AnalyticsManager.LogCallRewardMovie(Scene);
        // The reward callback is registered before the movie starts; on reward, GetMovieReward
        // adds 100 coins and animates the count.
        AdManager.SetSceneCallBack(GetMovieReward);
        AdManager.StartRewardMovie();
    }

    public void SetRocketFrame(){
		int unlockCount = 0;
        for (int i = 0; i < RocketManager.Length; i++){
            Renderer renderer = rockets[i].GetComponent<Renderer>();
			if (renderer == null) renderer = rockets[i].GetComponentInChildren<Renderer>();

			// Unlocked rockets get their own material back and a selected or plain frame; locked
			// ones get the lock material, and their frame blinks the unlock icon when coins cover
			// UnlockCoin.
			if (RocketManager.IsUnlock(i)){
				unlockCount++;

				renderer.material = rocketMats[i];
				if(i == RocketManager.SelectedRocketId){
					rocketFrames[i].Selected();
				} else {
					rocketFrames[i].NotSelect();
				}
            } else {
				renderer.material = unlockRocketMat;
                if(DataManager.Coin >= RocketManager.GetData(i).UnlockCoin){
                    rocketFrames[i].LockButAbleUnlock();
                } else {
                    rocketFrames[i].Lock();
                }
            }
        }

		// The review popup appears once, when 9 or more rockets are unlocked; the flag is recorded
		// at once so later refreshes skip it.
		if(!DataManager.WasReview(DataManager.Review.UnlockBall) && unlockCount > 8){
			PopUpManager.ShowReview();
			DataManager.PopedReview(DataManager.Review.UnlockBall);
		}
    }

    public void OnTapRocket(int rocketId){
        rocketInfoPane.OnShowRocketPane(rocketId);
        AudioManager.Click();
    }

    public void OnTapMoreDifficult(){
        DifficultyData.ChangeDifficulty(1);
        ChangeGameBtnByDifficulty();
        AudioManager.Click();
    }

    public void OnTapEasier(){
        DifficultyData.ChangeDifficulty(-1);
        ChangeGameBtnByDifficulty();
        AudioManager.Click();
    }
    
    public void OnSetting(){
        settingPane.Active();
        AudioManager.Click();
    }

    public void OnBuyNoAd(){
        SingletonMonoBehaviour<IapManager>.Instance.PurchaseButtonClick("jp.tortelio.cubedebris.noads");
        AudioManager.Click();
    }

    private void ChangeGameBtnByDifficulty(){
        gameBtnPane.ChangeBtns();
    }

	public void GetMovieReward(){
		DataManager.AddCoin(100);
		UpdateCoinStatus();
	}

	/// <summary>
	/// Animates the coin text to the current total, whereas SetCoinTx writes it at once.
	/// </summary>
	public void UpdateCoinStatus(){
		coinTx.AnimationCoin(DataManager.Coin);
	}

    private void SetCoinTx() {
        coinTx.SetIntWithFormat(DataManager.Coin);
    }

    // デバッグ
    public void DebugAddCoin(){
        SingletonMonoBehaviour<UiButtonListner>.Instance.DebugAddCoin(1000);
        SetCoinTx();
    }
}
