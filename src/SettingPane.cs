/*
 * Settings pane for toggling sound effects and vibration, opening the store rating page and
 * restoring purchases. Each toggle writes through DataManager, and UpdateBtnState then redraws
 * from the stored values, so the controls always match the saved settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPane : MonoBehaviour
{
    [SerializeField] private Image seImg;
    [SerializeField] private GameObject vibeObj;
    [SerializeField] private GameObject restoreBtn;

    void Start()
    {
        // The restore button is hidden at start, and nothing in this class shows it again.
        restoreBtn.SetActive(false);
    }

    public void Active() {
        gameObject.SetActive(true);
        UpdateBtnState();
    }

    public void Disactive() {
        gameObject.SetActive(false);
    }

    // インスペクタから登録
    public void OnClose(){
        Disactive();
        AudioManager.Click();
    }

    // インスペクタから登録
    public void OnSE(){
        DataManager.ToggleSetting(Setting.Se);
        UpdateBtnState();
        AudioManager.Click();
    }

    // インスペクタから登録
    public void OnVibe(){
        AudioManager.Click();
        DataManager.ToggleSetting(Setting.Vibe);
        UpdateBtnState();
        AudioManager.Vibe();
    }

    // インスペクタから登録
    public void OnRate(){
        AnalyticsManager.LogEvent("go_store_for_rate");
        talbelio.ReviewManager.OpenStore();
    }

    private void UpdateBtnState(){
        SetSoundImg(DataManager.IsSe, seImg);
        if(DataManager.IsVibe) vibeObj.SetActive(true);
        else vibeObj.SetActive(false);
    }

    public void OnRestore(){
        SingletonMonoBehaviour<IapManager>.Instance.RestoreButtonClick();
        AudioManager.Click();
    }

    /// <summary>
    /// A setting that is on shows a full fill, and one that is off shows 0.6 of it.
    /// </summary>
    private void SetSoundImg(bool isOn, Image img){
        if(isOn) {
            img.fillAmount = 1.0f;
        } else {
            img.fillAmount = 0.6f;
        }
    }
}
