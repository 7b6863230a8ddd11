/*
 * Fades the attached Image from transparent to opaque over about one second, restarting each time
 * the component is enabled. Only alpha changes, and Lerp clamps any overshoot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashFade : MonoBehaviour
{
    private Image fadeImage;
    private float lerpCursor;

    void OnEnable()
    {
        fadeImage = this.GetComponent<Image>();
        this.lerpCursor = 0f;
        Debug.Log("WHITE FADE STARTED");
    }

    void Update()
    {
        if (this.lerpCursor < 1) {
            this.lerpCursor += Time.deltaTime;
            Color currentColor = this.fadeImage.color;
            currentColor.a = Mathf.Lerp(0f, 1f, this.lerpCursor);
            this.fadeImage.color = currentColor;
        }
    }
}
