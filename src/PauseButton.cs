using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PauseButton : MonoBehaviour 
{
    /* ================================================================== */
    //VARIABLES
    public GameObject pausedImage;
    public GameObject pauseCountdown;
    public GameObject player;
    GameObject pauseCD;

    Image btnImg;

    AudioSource audioButton;
    GameObject audioButtonObject;

    /*                          METHODS
     * ************************************************************************ */
    void Start()
    {
        pausedImage.SetActive (false);
        pauseCD = null;
        
        // Get button image so you can disable when on CD
        btnImg = GetComponent<Image>();

        // GET button audio
        audioButtonObject = GameObject.FindWithTag("AudioButton");
        audioButton = audioButtonObject.GetComponent<AudioSource> ();
    }

    /* ================================================================== */

    /// <summary>
    /// OnClick event for pause button function, as binded in Unity GUI.
    /// Either pauses or starts a Coroutine that unclicks after 4 seconds.
    /// </summary>
    public void ClickPauseButton()
    {
        // Pausing sets timeScale to 0; unpausing does not restore it here but starts the
        // countdown, which resumes the game.
        if (Player.paused == false)
        {
            Debug.Log(Time.time + "- PAUSE");
            // Stop time
            Time.timeScale = 0.0f;

            // Display the image
            pausedImage.SetActive (true);

            // Flag
            Player.paused = true;

            // Play Audio
            audioButton.Play();
        }else
        {
            Debug.Log(Time.time + "- UNPAUSE");

            // Stop Display the image
            pausedImage.SetActive (false);

            // Play Audio
            audioButton.Play();

            // Start Coroutine
            Vector3 cdPosition = player.transform.position + Vector3.up;
            // The countdown spawns 1 unit above the player.
            GameObject cdInstance = Instantiate(pauseCountdown, cdPosition, Quaternion.identity);
            cdInstance.SetActive(true);
            // Hiding the image stops a second unpause while the countdown runs.
            btnImg.enabled = false;

            StartCoroutine("ReEnablePauseButton");
        }
    }

    /// <summary>
    /// Coroutine that re-enables button - time is hard-coded.
    /// MUST MATCH WAIT IN  PAUSE COUNTDOWN SCRIPT.
    /// </summary>
    public IEnumerator ReEnablePauseButton()
    {
        // WaitForSeconds uses scaled time, which stays at 0 until the countdown resumes, so the 4
        // seconds count from the resume.
        yield return new WaitForSeconds(4);
        btnImg.enabled = true;
    }
}
