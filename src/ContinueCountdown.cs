/*
 * Each time the object is enabled, runs an eight-second continue countdown in which a radial image
 * drains while the continue button pulses. When time runs out, it tells the game manager the game
 * over is finished and hides the given object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContinueCountdown : MonoBehaviour
{
    public RectTransform continueButton;
    public Image countdownImage;
    public GameManager gameManager;
    public GameObject objectToDisableAtEndOfCD;

    void OnEnable()
    {
        StartCoroutine("ContinueCountdownAnim");
    }

    IEnumerator ContinueCountdownAnim()
    {
        float completeTime = 8f;
        float currentTime = 0f;
        float percent;
        float pulsing = 0;
        float scale = 1;
        bool done = false;

        while (!done)
        {
            // At 2 seconds the percent is 0.25 and the fill is 0.75. The last pass clamps to 1, so
            // the image ends empty before the loop exits and the button pulses between scales 0.8
            // and 1.
            percent = Mathf.Abs(currentTime / completeTime);

            if (percent >= 1f)
            {
                percent = 1f;
                done = true;
            }
            countdownImage.fillAmount = Mathf.Lerp(1f, 0f, percent);
            currentTime += Time.deltaTime;
            pulsing = Mathf.PingPong(Time.time, 0.5f);
            scale = 1 - (pulsing * 0.4f);
            continueButton.localScale = Vector3.one * scale;

            yield return new WaitForEndOfFrame();
        }

        disableContinueEnableRestart();
    }

    public void disableContinueEnableRestart()
    {
        gameManager.GameOverFinished();
        objectToDisableAtEndOfCD.SetActive(false);
    }
}
