using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
public class LoaderObject : MonoBehaviour
{
    //Access for the black fade out
    public GameObject RingPage;
    public GameObject LogoPage;
    public GameObject WhiteFadePage;
    void Awake(){
        // Caps the frame rate at 60.
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
  void Start ()
  {
      // Starts the coroutines. Coroutines allow delayed functions to occur.
      StartCoroutine("FadeOutLogo");
      StartCoroutine("ShowRingAnim");
      // The white fade takes about 0.1 s from 3 s, well before the load at 4.1 s.
      StartCoroutine("FadeToWhite");
      StartCoroutine("LoadNextMap");
  }
  public IEnumerator FadeOutLogo()
  {
    yield return new WaitForSeconds(1.5f);
    //Needs 1 second to fade out
    LogoPage.GetComponent<SplashTelbetor_FadeOut>().enabled = true;
  }
  
  public IEnumerator ShowRingAnim()
  {
    yield return new WaitForSeconds(2);
    RingPage.SetActive(true);
  }
      public IEnumerator FadeToWhite()
  {
    //Needs .1 second to fade to white
    yield return new WaitForSeconds(3);
    WhiteFadePage.SetActive(true);
  }
public IEnumerator LoadNextMap()
  {
    //Loads the next scene (at 4 seconds). .1 second is the speed of the fade to white
    yield return new WaitForSeconds(4.1f);
    // Loads build index 1, so the game scene must follow the splash scene in the build settings.
    SceneManager.LoadScene(1);
  }
}
