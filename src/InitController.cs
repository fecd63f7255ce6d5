/*
 * Sizes the splash image to a square as long as the screen's longer side, waits three seconds,
 * then asks AppManager to switch to the Portal scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InitController : MonoBehaviour {


    [SerializeField]
    private Image splash;

    // Use this for initialization
    private IEnumerator Start () {
        float imgLen = Mathf.Max(Screen.height, Screen.width);
        splash.rectTransform.sizeDelta = new Vector2(imgLen, imgLen);
        yield return new WaitForSeconds(3);

        SingletonMonoBehaviour<AppManager>.Instance.ChangeScene(SceneName.Portal);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
