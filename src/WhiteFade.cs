/*
 * Fades the attached Image from transparent to opaque over about two seconds. It starts once at
 * Start, not on each enable; the cursor runs at half speed, and only alpha changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhiteFade : MonoBehaviour
{
    private Image fadeImage;
    private float lerpCursor;

    void Start() // Init this on Start
    {
        fadeImage = this.GetComponent<Image>();
        this.lerpCursor = 0f;
        Debug.Log("WHITE FADE STARTED");
    }

    void Update()
    {
        if (this.lerpCursor < 1) {
            this.lerpCursor += Time.deltaTime * 0.5f;
            Color currentColor = this.fadeImage.color;
            currentColor.a = Mathf.Lerp(0f, 1f, this.lerpCursor);
            this.fadeImage.color = currentColor;
        }
    }
}
