/*
 * Activates the Google Play Games platform, starts sign-in as soon as the object starts, and keeps
 * the object across scene loads. A successful sign-in sets a static flag that other code can read.
 * Update fills the status label every frame from the social API's own authenticated state, so the
 * label can differ from the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GooglePlayGamesInit : MonoBehaviour 
{
    public Text loginStatusText;

    public static bool loggedInToGGP;
    
	// Use this for initialization
	void Start () 
    {
        DontDestroyOnLoad(gameObject);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();	

        LogIn();
	}
    

    private void OnDisable()
    {
        // The cast relies on Activate having made Play Games the active social platform.
        var platform= (PlayGamesPlatform)Social.Active;
        platform.SignOut();
    }

    void Update()
    {
        loginStatusText.text = "LOGGED IN = " + Social.localUser.authenticated;
    }


    public void LogIn()
    {
        Debug.Log("GOOGLE PLAY >> LOGIN ATTEMPT = STARTING ========= ");
        Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log("GOOGLE PLAY >> LOGIN ATTEMPT = CONTINUING ========= ");

                if (success)
                {
                    Debug.Log("GOOGLE PLAY >> LOGIN SUCCEEDED !! ========== ");
                    loggedInToGGP = true;
                }
                else
                {
                    Debug.Log("GOOGLE PLAY >> LOGIN FAILED ========== ");
                }
            }
        );
    }
}
