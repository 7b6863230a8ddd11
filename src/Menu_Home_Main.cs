/*
 * Caches the shared button sound in Start. When the rate button is pressed, it opens the store
 * page for this app's own identifier through a market URL and plays the sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Home_Main : MonoBehaviour 
{
	// Use this for initialization
    AudioSource audioButton;
    GameObject audioButtonObject;
    
	void Start () 
    {
	    // GET button audio
        audioButtonObject = GameObject.FindWithTag("AudioButton");
        audioButton = audioButtonObject.GetComponent<AudioSource> ();
	}

    public void RateApp()
    {
        Debug.Log("Clicked Rate APP button!");
        Application.OpenURL( "market://details?id=" + Application.identifier );
        audioButton.Play();
    }
}
