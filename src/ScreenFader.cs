/*
 * Fades a full-screen black image in and out with a per-frame Lerp, and records in currentState
 * whether the screen is fully black, which LoadingController reads to skip a fade.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ScreeFader.cs
/// </summary>
/// 
/// <purpose>
/// Scene 간의 처리나, 팝업에 대한 Fade 처리를 알맞게 처리해 주기 위한 기능 구현 스크립트
/// </purpose>
public class ScreenFader : MonoBehaviour {

    public static ScreenFader instance;

    public Image blackImage;

    public float fadeSpeed = 3f;

    private bool currentState = false;

    /// <summary>
    /// Only the first instance persists, and its parent is kept too, so this object needs a parent.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;

            DontDestroyOnLoad(this.gameObject.transform.parent.gameObject);
            DontDestroyOnLoad(this.gameObject);

            Reset();
        }
    }

    public void Reset() {
        blackImage.color = Color.black;

        this.gameObject.SetActive(false);
    }

    public IEnumerator FadeIn() {

        if (!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
        }

        // Lerp only approaches its target, so the loop stops at 0.95 alpha and then snaps to
        // black; at fadeSpeed 3 and 60 fps each frame closes 5% of the gap, taking about 58 frames
        // from clear.
        while (blackImage.color.a < 0.95f) {
            FadeToBlack();

            yield return null;
        }

        blackImage.color = Color.black;

        this.currentState = true;
    }

    public IEnumerator FadeOut() {

        while (blackImage.color.a > 0.05f) {
            FadeToClear();

            yield return null;
        }

        blackImage.color = Color.clear;

        this.currentState = false;

        // FadeOut does not activate the object, and it hides the object once the image is clear.
        this.gameObject.SetActive(false);
    }

    public bool GetCurrentState() {
        return this.currentState;
    }

    private void FadeToClear() {
        blackImage.color = Color.Lerp(blackImage.color, Color.clear, fadeSpeed * Time.deltaTime);
    }


    private void FadeToBlack() {
        blackImage.color = Color.Lerp(blackImage.color, Color.black, fadeSpeed * Time.deltaTime);
    }
}
