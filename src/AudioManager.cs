using UnityEngine;

/// <summary>
/// Plays the sound effects and the vibrations, each only while its setting is on. It sits on the
/// object kept across scenes, with an AudioSource and a clip for each SeData.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    #region ### Define ###

    // Indexed by SeData, so it needs one clip per value in the enum's order.
    [SerializeField] private AudioClip[] seClips;
    private AudioSource audioSource;

    #endregion

    protected override void Init()
    {
        base.Init();
        audioSource = GetComponent<AudioSource>();
    }

    #region ### Sound ###

    public static void Se(SeData se)
    {
        if(!DataManager.IsSe)
            return;

        Instance.audioSource.PlayOneShot(Instance.seClips[(int)se]);
    }

    public static void Click()
    {
        Se(SeData.Click);
    }

    #endregion

    #region ### Vibration ###

    public static void Vibe()
    {
        if(DataManager.IsVibe)
            Handheld.Vibrate();
    }

    /// <summary>
    /// The device gives one kind of vibration, so the short one is the same.
    /// </summary>
    public static void ShortVibe()
    {
        Vibe();
    }

    #endregion
}
