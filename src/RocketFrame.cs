/*
 * Shows one rocket slot of the selection grid as locked, locked but affordable, selected or not
 * selected. Each state setter clears the other flag, so Update runs at most one of its two timers
 * on the shared timeElapsed: a 0.5-second blink of the unlock icon, or a spin-and-shrink animation
 * every 10 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RocketFrame : MonoBehaviour {
	[SerializeField] private Image frame;
	[SerializeField] private GameObject back;
	[SerializeField] private Image weaponIcon;
	[SerializeField] private GameObject unlockableIcon;
	private bool isUnlockable;
	private bool isSelected;
	private float timeElapsed;

	/// <summary>
	/// Background object; PortalUiController moves it into a separate pane behind the frame.
	/// </summary>
	public GameObject Back {
		get { return back; }
	}

    void Start() {
        
    }

    public void SetWeaponIcon(WeaponType type){
        string iconName = WeaponData.GetShortName(type);
        weaponIcon.sprite = Resources.Load<Sprite>("WeaponIcon/" + iconName);
    }

    public void Lock(){
        NotSelect();
        unlockableIcon.SetActive(false);
    }

    /// <summary>
    /// Lock first clears selection and resets the timer, then the icon is shown and starts blinking
    /// from a zero timer.
    /// </summary>
    public void LockButAbleUnlock(){
        Lock();
        isUnlockable = true;
        unlockableIcon.SetActive(true);
    }

    public void NotSelect(){
        unlockableIcon.SetActive(false);
        isUnlockable = false;
        frame.color = new Color(0f, 0.3f, 0.5f);
        isSelected = false;
        // Stopped by name, which matches because Appeal starts it by the same name; scale and
        // rotation are then reset so a cut-off animation leaves no tilt.
        StopCoroutine("RotateAndScale");
        SetScaleAndRotaion(1f, 0f);
        timeElapsed = 0f;
    }

    public void Selected(){
        unlockableIcon.SetActive(false);
        isUnlockable = false;
        frame.color = new Color(0f, 0.5f, 0.75f);
        isSelected = true;
    }

    void Update(){
        if(isUnlockable){
            timeElapsed += Time.deltaTime;
            if(timeElapsed > 0.5f){
                timeElapsed = 0f;
                unlockableIcon.SetActive(!unlockableIcon.activeSelf);
            }
        }
        if(isSelected){
            timeElapsed += Time.deltaTime;
            if(timeElapsed > 10f){
                timeElapsed = 0f;
                Appeal();
            }
        }
    }

    private void Appeal(){
        StartCoroutine("RotateAndScale");
    }

    /// <summary>
    /// Each half runs 11 frames (count 0 to 10 inclusive): the first shrinks to 0.75 while turning
    /// to -90 degrees, the second grows back while turning on to -180, then scale 1 and no rotation
    /// are set. At count 5 of the first half: scale 0.875, rotation -45.
    /// </summary>
    private IEnumerator RotateAndScale(){
        int frame = 10;
        float count = 0f;
        while(count <= frame){
            float ratio = count / frame;
            float scale = Mathf.Lerp(1f, 0.75f, ratio);
            float rZ = Mathf.Lerp(0, -90, ratio);
            SetScaleAndRotaion(scale, rZ);
            count += 1f;
            yield return null;
        }
        count = 0;
        while(count <= frame){
            float ratio = count / frame;
            float scale = Mathf.Lerp(0.75f, 1f, ratio);
            float rZ = Mathf.Lerp(-90, -180, ratio);
            SetScaleAndRotaion(scale, rZ);
            count += 1f;
            yield return null;
        }
        SetScaleAndRotaion(1, 0);
    }

    private void SetScaleAndRotaion(float scale, float rZ){
        this.frame.transform.localScale = new Vector3(scale, scale);
        this.frame.transform.rotation = Quaternion.Euler(0, 0, rZ);
    }
}
