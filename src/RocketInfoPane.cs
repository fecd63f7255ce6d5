/*
 * Detail pane for one rocket, opened from a grid tap. OnShowRocketPane stores the rocket's data
 * and fills in name, energy bar and weapon, and the visible buttons depend on whether it is
 * unlocked and selected. Unlocking with coins and buying both end in SuccessUnlock, which redraws
 * these buttons and has the portal controller refresh frames and coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class RocketInfoPane : MonoBehaviour 
{
    /// <summary>
    /// Set by PortalUiController in its Start; SuccessUnlock calls through it.
    /// </summary>
    private PortalUiController uiController;
    private RocketData rocketData;

    [SerializeField] private Text rocketNameTx;
    [SerializeField] private Image energyBar;
    [SerializeField] private Text energyTx;
    [SerializeField] private Image weaponIcon;
    [SerializeField] private Text weaponTx;
    [SerializeField] private GameObject selectedBtn;
    [SerializeField] private GameObject selectBtn;
    [SerializeField] private GameObject unlockBtn;
	[SerializeField] private GameObject buyBtn;
	[SerializeField] private GameObject adBtn;
    [SerializeField] private Text unlockTx;
    [SerializeField] private GameObject toRewardPane;
    
    public PortalUiController PortalUiController {
        set { uiController = value; }
    }

    void Awake() {
        toRewardPane.SetActive(false);
    }

    public void OnShowRocketPane(int rocketId){
        gameObject.SetActive(true);
        rocketData = RocketManager.GetData(rocketId);
        rocketNameTx.text = rocketData.Name;

        // エネルギーゲージ
        RectTransform rt = energyBar.rectTransform;
        // Bar width equals the energy value at height 20, so Energy 150 gives a bar 150 units
        // wide.
        rt.sizeDelta = new Vector2(rocketData.Energy, 20f);
        energyTx.text = rocketData.Energy.ToString("N0");

        // 武器
        weaponIcon.sprite = Resources.Load<Sprite>("WeaponIcon/" + WeaponData.GetShortName(rocketData.AttackType));
        weaponTx.text = WeaponData.GetGameName(rocketData.AttackType);

        // ボタン切り替え
        bool isUnlock = RocketManager.IsUnlock(rocketId);
        // The price text is set only for locked rockets, because only then is the unlock button
        // shown.
        if(!isUnlock){
            unlockTx.text = LanguageManager.GetPortalRocketUnlockCoin(rocketData.UnlockCoin);
        }
        UpdateBtns(isUnlock);
    }

    // 選択しているかはどうか、で表示ボタンを変える
    private void UpdateBtns(bool isUnlock){
        bool isSelect = RocketManager.SelectedRocketId == rocketData.Id;
        selectBtn.SetActive(isUnlock && !isSelect);
        selectedBtn.SetActive(isUnlock && isSelect);
        
        buyBtn.SetActive(!isUnlock);
        unlockBtn.SetActive(!isUnlock);
        adBtn.SetActive(!isUnlock);
    }

    public void OnCloseRocketPane(){
        gameObject.SetActive(false);
        AudioManager.Click();
    }
    
    public void OnSelectRocket(){
        RocketManager.SelectedRocketId = rocketData.Id;
        SingletonMonoBehaviour<UiButtonListner>.Instance.GoGame();
    }

    public void OnUnlockRocket(){
        // If UseCoin returns false, the reward prompt is shown and the ad button hidden while it
        // is open; OnCloseToRewardPane restores it. After a successful unlock, Save persists both
        // the spend and the unlock.
        if(DataManager.UseCoin(rocketData.UnlockCoin)){
			DataManager.UnlockRocket(rocketData.Id, true);
            SuccessUnlock();
            DataManager.Save();
        } else {
            toRewardPane.SetActive(true);
            adBtn.SetActive(false);
        }
        AudioManager.Click();
    }

    public void SuccessUnlock(){
        UpdateBtns(true);
        uiController.UpdateRockets();
    }

    // お金が足りない時に動画を見る判断をさせるイイ感じの表示
    // この機能はコインが100円相当で固定されているのを前提にしています
    public void OnCloseToRewardPane(){
        toRewardPane.SetActive(false);
        adBtn.SetActive(true);
        AudioManager.Click();
    }

    public void OnBuyRocket(){
        AudioManager.Click();
        // The callback is set before the purchase starts, so SuccessUnlock runs when it completes.
        SingletonMonoBehaviour<IapManager>.Instance.SetPurchaseCallBack(SuccessUnlock);
        SingletonMonoBehaviour<IapManager>.Instance.PurchaseButtonClick(rocketData.IAP_ID);
    }
}
