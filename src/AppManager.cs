using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives for the whole app on the object kept across scenes: it changes scenes, starts the ad
/// service when consent was given in an earlier session, and schedules the reminders when the app
/// goes to the background.
/// </summary>
public class AppManager : SingletonMonoBehaviour<AppManager>
{
    #region ### Init ###

    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Without recorded consent the ad service waits until the GDPR pop-up is accepted.
        if(DataManager.IsGdpr)
            AdManager.Initialize();
    }

    #endregion

    #region ### Scene ###

    public static bool IsGameScene
    {
        get { return SceneManager.GetActiveScene().name == SceneName.Game.ToString(); }
    }

    /// <summary>
    /// The scene is loaded by its name, which is the enum value's name.
    /// </summary>
    public void ChangeScene(SceneName sceneName)
    {
        SceneManager.LoadScene(sceneName.ToString());
    }

    #endregion

    #region ### Application Event ###

    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
            NotificationManager.RegisterNotification();
    }

    #endregion
}
