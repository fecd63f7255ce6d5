/*
 * Button handlers for changing scenes, showing the ranking, sharing, opening the privacy policy
 * page and adding coins. All but DebugAddCoin play the click sound.
 */
using UnityEngine;

public class UiButtonListner : SingletonMonoBehaviour<UiButtonListner> {

    /// <summary>
    /// Must be set from outside for a share from the game scene to include the score. While it is
    /// null, even the game scene shares the portal message.
    /// </summary>
    public static string ScoreStr;

    public void GoPortal(){

    	AppManager.Instance.ChangeScene(SceneName.Portal);
        AudioManager.Click();
    }

    public void GoGame(){

        AppManager.Instance.ChangeScene(SceneName.Game);
        AudioManager.Click();

    }

    public void GoRanking () {

        AnalyticsManager.LogEvent("go_ranking");
        AchievementManager.ShowRanking();
        AudioManager.Click();
    }

    public void GoShare () {

        AudioManager.Click();
        string shareFrom;
        // A share from the game attaches the score message and the captured screenshot path, while
        // other shares send only the general message and store link.
        if(AppManager.IsGameScene && ScoreStr != null){
            shareFrom = "game";
            SocialConnector.SocialConnector.Share(LanguageManager.GetResultShareMessage(ScoreStr) + LanguageManager.GetShareMassage() , talbelio.ReviewManager.STORE_URL, ScreenCaptureManager.ImagePath);
        }else{
            shareFrom = "portal";
            SocialConnector.SocialConnector.Share(LanguageManager.GetShareMassage() , talbelio.ReviewManager.STORE_URL);  
        }

        // Logs whether the share came from the game or from the portal.
        AnalyticsManager.LogShare(shareFrom);
    }

    public void GoPrivacyPolicy () {
        AudioManager.Click();
        AnalyticsManager.LogEvent("go_private_policy");
        Application.OpenURL( "https://www.publisher.example/privacy_policy");
    }

    public void DebugAddCoin (int coin) {
        DataManager.AddCoin(coin);
    }
    
}
