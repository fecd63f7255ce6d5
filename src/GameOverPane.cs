/*
 * Showing activates the pane, turns a screen capture into a sprite at 35% scale inside a padded
 * frame, and slides the frame in from the right over 11 frames; if building the sprite throws, the
 * frame is hidden and no slide runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPane : MonoBehaviour {

    [SerializeField]
    private Image captureFrame;
    [SerializeField]
    private Image captureImg;

    [SerializeField]
    private GameObject hideBeforeCapturePane;

    // Use this for initialization
    void Start () {
		
	}

    public void Hide() {
        gameObject.SetActive(false); 
    }

    public IEnumerator Showing() {
        gameObject.SetActive(true);
        // This part is off during the capture and switched back on once the sprite is set up.
        hideBeforeCapturePane.SetActive(false);

        Texture2D tex = ScreenCaptureManager.GetCaptureTexture2D();


        yield return null;

        float startX = 0f;
        float targetX = 0f;
        try {
            captureImg.sprite = Sprite.Create(
                tex,
                new Rect(0, 0, Screen.width, Screen.height),
                new Vector2(0.5f, 0.5f)
            );
            captureImg.SetNativeSize();
            float s = 0.35f;
          
            captureImg.transform.localScale = new Vector3(s, s, s);
            RectTransform r = captureFrame.GetComponent<RectTransform>();
            // For example, a 1080x1920 screen gives a 398x692 frame around a 378x672 image.
            r.sizeDelta = new Vector2(Screen.width * s + 20, Screen.height * s + 20);

            targetX = captureFrame.transform.localPosition.x;
            // The slide starts one full frame width to the right of the frame's resting x.
            startX = targetX + Screen.width * s + 20;
        } catch (Exception) {
            captureFrame.gameObject.SetActive(false);
        }


        hideBeforeCapturePane.SetActive(true);

        if (!captureFrame.gameObject.activeSelf) {
            yield break;
        }

        float count = 0;
        while (count < 11) {
            // At count 10, count/10 reaches 1, so the last of the 11 frames lands exactly on
            // targetX.
            captureFrame.transform.localPosition = new Vector3(
                Mathf.Lerp(startX, targetX, count/10),
                captureFrame.transform.localPosition.y);
            count++;
            yield return null; 
        }
    }
}
