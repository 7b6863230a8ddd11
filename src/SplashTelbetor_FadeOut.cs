/*
 * Fades the attached Image from opaque to transparent over about half a second, restarting on each
 * enable. The cursor runs at twice real time, and only alpha changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashTelbetor_FadeOut : MonoBehaviour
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
            this.lerpCursor += Time.deltaTime * 2f;
            Color currentColor = this.fadeImage.color;
            currentColor.a = Mathf.Lerp(1f, 0f, this.lerpCursor);
            this.fadeImage.color = currentColor;
        }
    }
}
