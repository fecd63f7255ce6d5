/*
 * Fades a UI object's CanvasGroup in, out or back and forth, driven by the serialized type from
 * Update. Start adds the CanvasGroup and turns Loop into FadeIn plus a loop flag, so Update only
 * ever handles FadeIn, FadeOut and None.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeUi : MonoBehaviour {
    public enum Type {
        Loop, FadeIn,FadeOut, None
    }
    /// <summary>
    /// Alpha step applied once per frame and not scaled by time, so at 0.05 a fade from 0 to 1
    /// takes 20 frames, however long those frames are.
    /// </summary>
    [SerializeField] private float fadeSpeed = 0.05f;
    /// <summary>
    /// Seconds the group stays fully visible before a fade-in ends, or before a loop turns to
    /// fading out.
    /// </summary>
    [SerializeField] private float showWaitTime = 0.7f;
    private float waitingTime;
    [SerializeField] private Type type;
    private bool isLoop;
    private CanvasGroup cg;

    // Start is called before the first frame update
    void Start() {
        cg = gameObject.AddComponent<CanvasGroup>();
        if(type == Type.Loop) {
            isLoop = true;
            type = Type.FadeIn;
        }
        if(type == Type.FadeIn) cg.alpha = 0;
    }

    // Update is called once per frame
    void Update() {
        if(type == Type.None) return;
        if(type == Type.FadeIn) {
            cg.alpha += fadeSpeed;
            if(cg.alpha >= 1) {
                waitingTime += Time.deltaTime;
                if(waitingTime >= showWaitTime) {
                    waitingTime = 0;
                    if(!isLoop) {
                        type = Type.None;
                    }else {
                        type = Type.FadeOut;
                    }
                }
            }
        }else if(type == Type.FadeOut) {
            cg.alpha -= fadeSpeed;
            // There is no pause at zero: a looping fade-out switches straight back to fading in on
            // the next frame.
            if(cg.alpha <= 0) {
                if(!isLoop) {
                    type = Type.None;
                } else {
                    type = Type.FadeIn;
                }
            }
        }
    }
}
