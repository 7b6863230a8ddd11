/*
 * Runs one level's life cycle: the home screen, the run itself, scoring against a per-level goal,
 * game over, revival or free gems through rewarded video ads, interstitial pacing, level
 * completion and the reload of scene 1 that starts the next run. Much of the run state is public
 * static, so other scripts set flags such as mustIncreaseScore and isGameOver, and Update consumes
 * each one once. Ad results arrive through static delegates on Heyzap_Init_Listener, which route
 * to RestartAfterInter or ResumeGameAfterRewarded. Player progress, currency, skins, settings and
 * the no-ads purchase are stored as JSON in a file under the persistent data path. Awake loads
 * that file, and the level-complete, game-over, reward and cheat paths save it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using GameAnalyticsSDK;
using Heyzap;

public class GameManager : MonoBehaviour {
    public GameObject player, playerBall;
    public MapBuilder mapBuilder;
    public SkinSelector skinSelector;

    // Settings
    public static bool settingsVibOn, settingsSoundOn, purchasedNoAds;
    public GameObject noAdsButton;
    /// <summary>
    /// Anchored offset that pushes the no-ads button out of view; Awake sets it to (0, 500) and
    /// StartButton reuses it.
    /// </summary>
    private Vector3 outOfScreenPos;
    public Text testNoAdsStatusText;

    // UI
    public GameObject home_Top, home_Top_Right_Diamonds;
    public Text homeCurrentLevelUI, homeDiamondsUI;
    public GameObject home_Bottom_Main, home_Bottom_Settings;

    public GameObject inGame_Top, inGame_TopRight_Pause;
    public Text scoreUI, goalUI;
    public Slider progressSlider;
    public Image sliderFillBG;
    public GameObject gameOver_Main, gameOver_Finished_Bottom, gameOver_Continue_Bottom, gameOver_Share_Bottom;
    public GameObject freeGemsButton;
    public Text endLevelText;
    public Text endLevelText_Complete;

    public GameObject rewardGemsUI;

    public GameObject countdownFeedback;
    public RespawnPosFinder respawnPosFinder;

    public GameObject whiteFade;

    // Scoring
    public static bool isGameOver;
    /// <summary>
    /// score is clamped to [0, currentGoal] in IncreaseScore, combo is what one ring adds, and
    /// continuesLeft is reset to 1 by Awake on every scene load, which allows one rewarded revival
    /// per run.
    /// </summary>
    public static int score, combo, continuesLeft;
    public static int highScore;
    public GameObject debugPanel;
    public Camera cam;
    /// <summary>
    /// Set by other scripts; Update clears it and calls IncreaseScore once, so two sets within one
    /// frame add a single point.
    /// </summary>
    public static bool mustIncreaseScore;
    /// <summary>
    /// Score-style threshold for the next zone; ChangeZone advances it by zoneStep each time it is
    /// called.
    /// </summary>
    public static float nextZoneAt;
    private static float zoneStep;

    /// <summary>
    /// Static fields keep their values across scene reloads, which is why Awake sets each of them
    /// again.
    /// </summary>
    public static int difficulty, currentZone, currentLevel, currentGoal;
    public static bool gotRing, goalIsAlmostCompleted, arrivedAtEnd;

    // Purchasing Skins
    public bool [] skinsUnlocked;
    /// <summary>
    /// Size of skinsUnlocked; Awake sets it to 30 before Load may replace the array with the saved
    /// one.
    /// </summary>
    public int numberOfSkins;
    public int currentSkinIndex;

    // Diamonds
    public static int diamonds;
    public GameObject diamond;
    public Image diamondIcon;
    


    //GDPR OPT IN
    public static bool gDPR_Optin_Status;
    /// <summary>
    /// Holds "Continue", "FreeGems" or null, and tells ResumeGameAfterRewarded which reward the
    /// closed video was for.
    /// </summary>
    private string whichRewardWasClicked;

    // GAMES IN THIS SESSION GLOBAL CALCULATIOn

    private int gamesInThisSession;
    
    /// <summary>
    /// Time.time when the current run started or resumed; CountPlayTimeForInterstitials measures
    /// play time from it.
    /// </summary>
    private float gameStartTime;

    // Button audio
    GameObject audioButtonObject;
    AudioSource audioButton;


    // SHARING TOOLS
    private string screenShotPath;
    /// <summary>
    /// Captured by TakeScreenshot near the end of a level, then encoded and shared by
    /// ShareScreenshotAndRestart.
    /// </summary>
    private Texture2D screenShot;
    public FireParticle fireParticle;

    // Leaderboard
    public string leaderboardID;


    /// <summary>
    /// Resets the static state to defaults and then calls Load, so saved values override the
    /// defaults while the per-run values set after Load (score, goal, zone) always start fresh.
    /// </summary>
    private void Awake () {
        Time.timeScale = 1;
        // The delegates are static and the scene is reloaded on every restart, so each instance
        // unsubscribes in OnDisable; otherwise handlers bound to destroyed managers would remain
        // attached.
        Heyzap_Init_Listener.interClosedDelegate += RestartAfterInter;
        Heyzap_Init_Listener.rewardedClosedDelegate += ResumeGameAfterRewarded;
        
        audioButtonObject = GameObject.FindWithTag("AudioButton");
        audioButton = audioButtonObject.GetComponent<AudioSource>();

        // Defaults for a first launch; when a save file exists, Load overwrites these.
        purchasedNoAds = false;
        isGameOver = false;
        settingsVibOn = true;
        settingsSoundOn = true;
        currentLevel = 0;
        currentSkinIndex = 0;
        highScore = 0;

        numberOfSkins = 30;
        // Only skin 0 starts unlocked.
        skinsUnlocked = new bool[numberOfSkins];
        skinsUnlocked[0] = true;

        diamonds = 10;

        Load();

        Debug.Log("GAME MANAGER >> Loaded Player data ================= PurchasedNoAds = " + purchasedNoAds);

        outOfScreenPos = new Vector2(0, 500);                    //  Space to move out of screen

        
        // StartButton also moves this button off screen for every run, whatever the purchase
        // state.
        if(purchasedNoAds)                     //   Called only here because setting this when player just bought inside the game is better to be visible immediately
        {   
            noAdsButton.GetComponent<RectTransform>().anchoredPosition = outOfScreenPos;   //  Pushing IAP button out of screen IF player already purchased no ads
            Debug.Log("GAME MANAGER >> Player has already purchased No Ads - Keeping IAP BUTTON out of screen");
        }

        else
        {
            noAdsButton.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;    //  Bringing IAP Button back to (0, 0) position inside canvas
            Debug.Log("GAME MANAGER >> Player doesnt have purchased No Ads yet - Moving IAP BUTTON to be visible on screen");
        }

        score = 0;
        combo = 0;
        mustIncreaseScore = false;
        zoneStep = 180;
        nextZoneAt = zoneStep;
        // Read after Load, so difficulty follows the saved level.
        difficulty = currentLevel;
        continuesLeft = 1;
        currentZone = 0;

        // Updating current goal for progress bar
        if(currentLevel < 21)
        {
            // Goal grows by 5 per level up to index 20: level 0 gives 100 and level 20 gives 200.
            currentGoal = 100 + currentLevel * 5;
        }

        else 
        {
            // From index 21 on, the goal grows by 2 per level: 21 gives 202 and 30 gives 220.
            currentGoal = 200 + ((currentLevel - 20) * 2);
        }


        goalIsAlmostCompleted = false;
        arrivedAtEnd = false;

        whichRewardWasClicked = null;

        gamesInThisSession = 0;

        gDPR_Optin_Status = true;

        if (string.IsNullOrEmpty(leaderboardID))
        {
            Debug.LogError("THE LEADERBOARD ID IS EMPTY! Make sure to fill in the leaderboard ID.");
        }

    }

    /// <summary>
    /// Sets up the home screen and the slider range from the currentGoal that Awake computed; this
    /// runs after every Awake, so each reload starts on the home screen.
    /// </summary>
    void Start()
    {
        // Enable + set UI preferences for first screen
        home_Top.SetActive (true);
        scoreUI.text = string.Empty;
        goalUI.text = string.Empty + currentGoal;
        homeDiamondsUI.text = string.Empty + diamonds;
        homeCurrentLevelUI.text = "LEVEL " + (currentLevel + 1);
        inGame_Top.SetActive (false);

        rewardGemsUI.SetActive (false);

        inGame_TopRight_Pause.SetActive (false);
        progressSlider.minValue = 0;
        // The slider is measured in score points, so IncreaseScore can assign the score directly
        // as its value.
        progressSlider.maxValue = currentGoal;


        //Updating skin visual to be the correct skin for same seesion retry
        GameObject skinToEquip = skinSelector.skins [currentSkinIndex];
        // currentSkinIndex comes from the save, so a reload re-equips the player's chosen skin.
        UpdateSkinVisual (skinToEquip);


        //Coloring diamond and icon
        diamond.GetComponentInChildren<MeshRenderer>().sharedMaterial.color = MapBuilder.currentDiamondColor;
        // The UI icon uses the same color at 60% of each channel, alpha included, so it is also
        // more transparent.
        diamondIcon.color = MapBuilder.currentDiamondColor * 0.6f;

        //Showing BANNER only if player didnt purchased IAP
        if(!purchasedNoAds && !Heyzap_Init_Listener.bannerIsOn)
        {
            Debug.Log("GAME MANAGER >> Showing BANNER because player didnt purchase the IAP : PurchasedNoAds = " + purchasedNoAds);
            // The bannerIsOn check keeps a reload from showing the banner a second time when it is
            // already up.
            HZBannerAd.ShowWithOptions (new HZBannerShowOptions(){
                                    Position = "bottom"
            });
        }

        testNoAdsStatusText.text = "No Ads =\n" + purchasedNoAds;
    }

    /// <summary>
    /// Polls the static flags that other scripts raise and handles each one once.
    /// </summary>
    private void Update(){

        if (mustIncreaseScore)
        {
            mustIncreaseScore = false;
            IncreaseScore();            
        }

        if (isGameOver)
        {
            Debug.Log(Time.time + " - GAME MANAGER >> isGameOver is TRUE : isGameOver = " + isGameOver);  
            // Cleared first so the game-over screens are built only once per death.
            isGameOver = false;

            // Time of the run that just ended is subtracted from the shared interstitial timer
            // before the next screen is chosen.
            CountPlayTimeForInterstitials();

            inGame_TopRight_Pause.SetActive(false);

                // The continue screen needs both a remaining continue and a loaded rewarded ad; if
                // either is missing, the run ends for good.
                if (continuesLeft > 0 && HZIncentivizedAd.IsAvailable())                        // If Player hasnt collected a diamond (continuesLeft = 1), Show continue Button (He can revive himself)
                {
                    GameOverContinue(); 
                }

                else                                                        // Otherwise, if no continues left, the is game Over for real, so Show Finished Game Over Screen
                {
                    GameOverFinished();  
                }

        }

    }

    void OnDisable(){
        Heyzap_Init_Listener.interClosedDelegate -= RestartAfterInter;
        Heyzap_Init_Listener.rewardedClosedDelegate -= ResumeGameAfterRewarded;
    }

    /// <summary>
    /// Replaces the visual skin under playerBall: children tagged Player are removed and a copy of
    /// selectedSkin is parented in their place.
    /// </summary>
    public void UpdateSkinVisual(GameObject selectedSkin)
    {


                    Transform skinTransform = playerBall.transform;                 //Checking every children in this transform

                        foreach (Transform child in skinTransform)
                        {
                            if (child.CompareTag("Player"))
                            {
                                // Destroy is deferred to the end of the frame, so removing
                                // children while looping over the transform does not disturb the
                                // loop.
                                Destroy(child.gameObject);
                                Debug.Log("UPDATE SKIN FUNCTION >> Destroyed old skin: " + child.gameObject.name);
                            }
                        }



                    // Spawned at the ball's pose so the new skin lines up with it before it is
                    // parented.
                    GameObject newSkin = Instantiate(selectedSkin, playerBall.transform.position, playerBall.transform.rotation);
                    newSkin.transform.SetParent(playerBall.transform);
                    // The local scale is reset after parenting so the parent's scale is not
                    // applied on top of the prefab's own.
                    newSkin.transform.localScale = Vector3.one;
            



        
    }

    /// <summary>
    /// Switches from the home UI to the in-game UI and enables camera movement and player control,
    /// which starts the run.
    /// </summary>
    public void StartButton()
    {
        home_Top.SetActive (false);
        home_Top_Right_Diamonds.SetActive (false);
        home_Bottom_Main.SetActive (false);
        debugPanel.SetActive (false);
        noAdsButton.GetComponent<RectTransform>().anchoredPosition = outOfScreenPos;

        inGame_Top.SetActive (true);
        inGame_TopRight_Pause.SetActive (true);

        endLevelText.text = string.Empty;
        endLevelText_Complete.text = string.Empty;

        scoreUI.text = string.Empty + score;
        cam.GetComponentInParent<CamMover>().enabled = true;
        player.GetComponent<Player>().enabled = true;

        // Counts games in this session on a shared counter that outlives scene reloads;
        // GameOverFinished uses the copy to decide when to show the free gems button.
        Telbetor_Init.gamesPlayedInThisSession++;
        gamesInThisSession = Telbetor_Init.gamesPlayedInThisSession;
        Debug.Log("START GAME >> Games Played in this session = " + gamesInThisSession);

        // The starting time for CountPlayTimeForInterstitials.
        gameStartTime = Time.time;
        Debug.Log(Time.time + " - START GAME >> Timer to next inter = " + Telbetor_Init.timerToNextInter);

        audioButton.Play();

        if (gDPR_Optin_Status)
        {
            // Analytics events are sent only while gDPR_Optin_Status is true, and every analytics
            // call in this class follows the same rule.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start,
                                                  "Level",
                                                  currentLevel);
        }

    }

    /// <summary>
    /// Adds the combo when gotRing is set and 1 otherwise, then updates the text, the end-of-map
    /// trigger and the progress bar.
    /// </summary>
    public void IncreaseScore ()
    {
        if (gotRing)
        {
            gotRing = false;
            // With combo 4, a ring raises a score of 50 to 54 and clears gotRing, so the bonus
            // applies once per ring.
            score = score + combo;
            fireParticle.StartCoroutine ("boostParticle");
        }
        else {
            score += 1;
        }


        // Keeps the score from passing the goal, so the bar and the text never show more than the
        // goal.
        score = Mathf.Clamp(score, 0, currentGoal);
        scoreUI.text = string.Empty + score;


        // Coroutine to spawn end of map and fade for level transition:
        if(score >= currentGoal - 10 && !goalIsAlmostCompleted)
        {
            // Fires once, 10 points before the goal: with a goal of 100, the first score of 90 or
            // more places the last map piece and takes the screenshot.
            mapBuilder.PlaceLastPiece ();
            goalIsAlmostCompleted = true;

            // Coroutines here are started by method name as a string, so renaming one of those
            // methods breaks the call without a compile error.
            StartCoroutine ("TakeScreenshot");

        }


        if(score >= currentGoal)
        {
            progressSlider.value = currentGoal;     //Goal completed - Letting progression bar full
            sliderFillBG.color = Color.white;
        }
        else
            progressSlider.value = score;           // Otherwhise update bar

    }


    //////////////    BUTTON FUNCTIONS

    public void Telbetor_GDPR_Country_TestButton(){

    }

    public void Telbetor_IsGDPROptin_TestButton(){
        Debug.Log("TELBETOR -- GDPR Optin Test - isOptin = " + gDPR_Optin_Status);
    }


    public void Telbetor_Square_Fetch_TestButton(){

        Debug.Log("TELBETOR -- Fetching Square");

    }

    public void Telbetor_Square_Show_TestButton(){

        Debug.Log("TELBETOR -- Showing Square");

    }


    public void Telbetor_Square_Hide_TestButton(){

        Debug.Log("TELBETOR -- Removing Square");
    }

    /// <summary>
    /// Flips the no-ads flag, saves it locally and passes it to the init object found by tag, which
    /// saves its own copy.
    /// </summary>
    public void Cheat_SwitchNoAdsStatus()
    {
            purchasedNoAds = !purchasedNoAds;
            testNoAdsStatusText.text = "No Ads =\n" + purchasedNoAds;
            Save();
            Telbetor_Init.playerIAP = purchasedNoAds;

            GameObject telbetorObject = GameObject.FindWithTag("Telbetor_Init");     //Function used to secure the IAP purchase even without connection, assuring the purchase
            Telbetor_Init telbetorScript = telbetorObject.GetComponent<Telbetor_Init>();
            telbetorScript.PlayerIAPSave();
    }

    public void Cheat_Level_Plus()
    {
        // Changes only the level number and the label; Cheat_Confirm_Level saves it and reloads.
        currentLevel++;
        homeCurrentLevelUI.text = "GO TO LV: " + (currentLevel + 1);  
    }

    public void Cheat_Level_PlusTen()
    {
        currentLevel = currentLevel + 10;
        homeCurrentLevelUI.text = "GO TO LV: " + (currentLevel + 1);                     
    }

    public void Cheat_Level_Minus()
    {
        // At 1 or below the level is set to 0, the first level, so it never goes negative.
        if (currentLevel > 1)
        {
            currentLevel--;                         // If current level is > 1, can go back 1 level normally

            homeCurrentLevelUI.text = "GO TO LV: " + (currentLevel + 1);
        }

        else
        {
            currentLevel = 0;
            homeCurrentLevelUI.text = "GO TO LV: " + (currentLevel + 1);                // Otherwise, if level is 1 or below, always reset to level one
        }

    }

    public void Cheat_Level_MinusTen()
    {
        // At 10 or below the level falls to 0; at 11 it becomes 1.
        if (currentLevel > 10)
        {
            currentLevel = currentLevel - 10;                         // If current level is > 10, can go back 10 levels normally

            homeCurrentLevelUI.text = "GO TO LV: " + (currentLevel + 1);
        }

        else
        {
            currentLevel = 0;
            homeCurrentLevelUI.text = "GO TO LV: " + (currentLevel + 1);                // Otherwise, if level is 10 or below, always reset to level one
        }
    }

    /// <summary>
    /// Reports the level to the leaderboard, saves it and reloads scene 1, so Awake recomputes the
    /// goal for the new level.
    /// </summary>
    public void Cheat_Confirm_Level()
    {
        SendScoreToLeaderBoard();

        Save();
        SceneManager.LoadScene(1);

    }





    /// <summary>
    /// Shows the platform leaderboard UI, signing the user in first when needed; nothing is shown
    /// when sign-in fails.
    /// </summary>
    public void ClickShowLeaderboard()
    {
        audioButton.Play();

        Debug.Log("GOOGLE PLAY >>> Attempting to show leaderboard");

        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }

        else
        {
            Social.localUser.Authenticate((bool success) => {
                Debug.Log("GOOGLE PLAY >> LOGIN ATTEMPT = CONTINUING ========= ");
                if (success)
                {
                    Debug.Log("GOOGLE PLAY >> LOGIN SUCCEEDED !! ========== ");
                    Social.ShowLeaderboardUI();
                }

                else
                {
                    Debug.Log("GOOGLE PLAY >> LOGIN FAILED ========== ");
                }

            });
        }

    }

    public void ClickFacebookButton()
    {
        audioButton.Play();

        float fbTimer = Time.timeSinceLevelLoad;

        Application.OpenURL("fb://profile/100000000000000");


            if (Time.timeSinceLevelLoad - fbTimer <= 1f)
            {
                Application.OpenURL("https://www.facebook.com/telbetorgames?fref=ts");

            }

    }


    public void ClickInstagramButton()
    {
        audioButton.Play();

        float instaTimer = Time.timeSinceLevelLoad;

            Application.OpenURL("instagram://user?username=telbetor");

            if (Time.timeSinceLevelLoad - instaTimer <= 1f)
            {
                Application.OpenURL("https://www.instagram.com/telbetor");
            }

        
    }


    //LEVEL TRANSITIONS AND COROUTINES


    public static void ChangeZone ()
    {
        // With a step of 180, the first call moves the threshold from 180 to 360 and the zone
        // index from 0 to 1.
        currentZone++; 
        nextZoneAt = nextZoneAt + zoneStep;
    }

    // GAME OVER SCREEN - IF PLAYER WANTS / CAN GET TO CONTINUE REVIVAL VIA REWARDED ADS

    public void GameOverContinue ()
    {
        // Game-over screen that offers a rewarded revive; its text shows either a near-finish
        // message or the percentage of the goal reached.
        Debug.Log(Time.time + " - GAME MANAGER >> GAME OVER CONTINUE Function");

        gameOver_Main.SetActive (true);
        Debug.Log ("GAME MANAGER >> There's 1 continue and a Rewarded Ad is Ready");
        gameOver_Continue_Bottom.SetActive (true);

        // Once the last piece is placed, which is 10 points before the goal, the screen shows a
        // near-finish message instead of a percentage.
        if(goalIsAlmostCompleted)
        {
            endLevelText.text = "ALMOST";
            endLevelText_Complete.text = "THERE!";
        }

        else
        {

            // The cast avoids integer division: a score of 37 with a goal of 120 gives 0.3083,
            // which is 30.83 and rounds to 31.
            float fraction = (float)score / currentGoal;
            float percent = fraction * 100;
            int num = Mathf.RoundToInt(percent);

            Debug.Log("GAME MANAGER >> Progress % Calculation - fraction = " + fraction + " - percent = " + percent + " - num = " + num);

            endLevelText.text = num + " %";
            endLevelText_Complete.text = "COMPLETE";
        }
    }

    // GAME OVER SCREEN - IF PLAYER DOESNT WANT TO CONTINUE VIA ADS = IT'S **REAL** PLAYER GAME OVER
    public void GameOverFinished ()
    {
        // Final game-over screen; it also shows the gem count and sometimes offers free gems.
        gameOver_Main.SetActive (true);
        gameOver_Finished_Bottom.SetActive (true);
        home_Top_Right_Diamonds.SetActive(true);

        homeDiamondsUI.text = string.Empty + diamonds;
        endLevelText.text = "TRY AGAIN!";
        endLevelText_Complete.text = string.Empty;

        // Showing free Gems Button only at games 2, 4, 6, 8, 10, 12
        if(gamesInThisSession == 2 || gamesInThisSession == 4 || gamesInThisSession == 6 || gamesInThisSession == 8 || gamesInThisSession == 10 || gamesInThisSession == 12)
        {
            Debug.Log ("GAME OVER >> Fetching Square because we are in game number: " + gamesInThisSession);

            // On even-numbered games from 2 to 12, the button appears with a 60% chance and only
            // when a rewarded ad is ready.
            float att = UnityEngine.Random.value;
            if (HZIncentivizedAd.IsAvailable() && att < 0.6f)
            {
                freeGemsButton.SetActive(true);
            }
        }

        // Hiding button at games 3, 5, 7, 9, 11, 13

        else if(gamesInThisSession == 3 || gamesInThisSession == 5 || gamesInThisSession == 7 || gamesInThisSession == 9 || gamesInThisSession == 11 || gamesInThisSession == 13)
        {
            // Odd-numbered games from 3 to 13 hide the button; games 1 and 14 onward leave it as
            // it was.
            freeGemsButton.SetActive(false);
        }

        // Saves on every final game over, so diamonds and settings persist even without a level
        // completion.
        Save();

    }

    public void CountPlayTimeForInterstitials()
    {
        // If the timer is 60 and the run lasted 45 seconds, it drops to 15; after a further
        // 20-second run it reaches -5, and CheckForInterstitials then shows an ad.
        float playedDuration = Time.time - gameStartTime;
        Telbetor_Init.timerToNextInter = Telbetor_Init.timerToNextInter - playedDuration;
        Debug.Log(Time.time + " - COUNT PLAY TIME FOR INTERSTITIALS - Adding Played Duration = " + playedDuration + "s. -- Timer to next Interstitial = " + Telbetor_Init.timerToNextInter);

    }

    /// <summary>
    /// Test path that skips the ad and runs the revive branch of ResumeGameAfterRewarded directly.
    /// </summary>
    public void ClickContinueButtonTEST()
    {
        gameOver_Continue_Bottom.SetActive (false);
        whichRewardWasClicked = "Continue";
        Heyzap_Init_Listener.rewardedWasCompleted = true;   // Stands for a watched video
        ResumeGameAfterRewarded ();
    }
    public void ClickContinueButton()
    {
        audioButton.Play();

        Debug.Log (Time.time + " - GAME MANAGER >> Clicked CONTINUE > Calling the Rewarded Video!");

        // Hidden at once so the ad cannot be requested twice.
        gameOver_Continue_Bottom.SetActive (false);

        Telbetor_Init.timerToNextInter = Telbetor_Init.defaultInterstitialTimer;        //Reset Timer to next INTERT when rewarded is shown --- If player can watch all interstitials now, then wont be attempted again soon


        // The result arrives later through rewardedClosedDelegate, which calls
        // ResumeGameAfterRewarded.
        Heyzap.HZIncentivizedAd.Show ();

        if (gDPR_Optin_Status)
        {
            GameAnalytics.NewDesignEvent("ClickedContinue");
        }

        // ResumeGameAfterRewarded reads this to pick the revive branch.
        whichRewardWasClicked = "Continue";
    }

    public void ClickFreeGemsButton()
    {
        audioButton.Play();
        Debug.Log ("GAME MANAGER >> Clicked FREE GEMS > Calling the Rewarded Video!");
      

        gameOver_Finished_Bottom.SetActive (false);


        Telbetor_Init.timerToNextInter = Telbetor_Init.defaultInterstitialTimer;        //Reset Timer to next INTERT when rewarded is shown --- If player can watch all interstitials now, then wont be attempted again soon

        Heyzap.HZIncentivizedAd.Show ();

        if (gDPR_Optin_Status)
        {
            GameAnalytics.NewDesignEvent("ClickedFreeGems");
        }

        whichRewardWasClicked = "FreeGems";
    }


    /// <summary>
    /// Handles a closed rewarded video: if it did not finish, a message is shown and the scene
    /// restarts; otherwise it revives the player or grants gems, depending on
    /// whichRewardWasClicked.
    /// </summary>
    public void ResumeGameAfterRewarded ()
    {
        
        Debug.Log(Time.time + " - GAME MANAGER >> Resume Game After Rewarded");

        // A video closed before its end gives no reward.
        if (!Heyzap_Init_Listener.rewardedWasCompleted)
        {
            StartCoroutine ("NotGettingReward");
            return;
        }

        if (whichRewardWasClicked == "Continue")
        {
            gameOver_Main.SetActive (false);                // Hiding game over panel stuff
            Debug.Log (Time.time + " --- GAME MANAGER >> Rewarded Video was Completed - Trying to revive player");

            gameStartTime = Time.time;

            // Drops the count to 0, so the next death in this run goes straight to
            // GameOverFinished.
            continuesLeft--;

            // respawnPosFinder chooses the point, and the countdown marker is placed 3 units above
            // it.
            Vector3 respawn = respawnPosFinder.bestSpawnPos;      // Finding the best respawn position and spawning player there so its not outside the road

            // Restarts the Idle animation from time 0 on every layer (-1) before the player is
            // moved.
            player.GetComponentInChildren<Animator>().Play ("Idle", -1, 0.0f);
            player.transform.position = respawn;

            // Static and compounding: a base duration of 0.5 becomes 0.54 after one revive.
            Player.jumpBaseDuration = Player.jumpBaseDuration * 1.08f;

            countdownFeedback.transform.position = respawn + new Vector3(0, 3, 0 );
            // The run continues through the countdown object once it is active; gameOver_Main was
            // hidden above.
            countdownFeedback.SetActive (true);
            inGame_TopRight_Pause.SetActive (true);

            Telbetor_Init.timerToNextInter = Telbetor_Init.defaultInterstitialTimer;        //Reset Timer to next INTERT when rewarded is shown --- If player can watch all interstitials now, then wont be attempted again soon

            Debug.Log(Time.time + " - WATCHED REWARDED AD - RESETTING INTERSTITIAL TIMER = " + Telbetor_Init.timerToNextInter);

            if (settingsVibOn) {
                
            }
        }

        else if (whichRewardWasClicked == "FreeGems")
        {
            Debug.Log (Time.time + " --- GAME MANAGER >> Rewarded Video was Completed - Start Coroutine for Giving Gems");
            StartCoroutine ("GetFreeGemsAfterWatchingAd");

        }

    }

    /// <summary>
    /// Shows the failure message for 2.5 seconds, then reloads, so an unfinished ad ends the run.
    /// </summary>
    public IEnumerator NotGettingReward ()
    {
        rewardGemsUI.SetActive (true);
        rewardGemsUI.GetComponentInChildren<Text> ().text = "YOU DIDN'T\nFINISH THE AD :(";
        yield return new WaitForSeconds (2.5f);
        Restart ();
    }

    /// <summary>
    /// Adds 5 gems and saves right away, so closing the app during the waits below does not lose
    /// them.
    /// </summary>
    public IEnumerator GetFreeGemsAfterWatchingAd ()
    {
        diamonds += 5;
        endLevelText_Complete.text = string.Empty;

        rewardGemsUI.SetActive (true);
        rewardGemsUI.GetComponentInChildren<Text> ().text = "YOU EARNED\n5 GEMS!";

        Save ();

        yield return new WaitForSeconds (1.5f);
        // The home counter updates 1.5 seconds later, so the change is seen on screen.
        homeDiamondsUI.text = string.Empty + diamonds;

        yield return new WaitForSeconds (1f);

        Telbetor_Init.timerToNextInter = Telbetor_Init.defaultInterstitialTimer;        //Reset Timer to next INTERT when rewarded is shown --- If player can watch all interstitials now, then wont be attempted again soon

        Debug.Log(Time.time + " - WATCHED REWARDED AD - RESETTING INTERSTITIAL TIMER = " + Telbetor_Init.timerToNextInter);

        Restart ();
    }

    /// <summary>
    /// Players with no-ads reload directly; everyone else goes through the interstitial check
    /// first.
    /// </summary>
    public void ClickRestartButton () // = Called when Game is Over - Restarting means going to restart level / game mode
    {
        audioButton.Play();

        if (purchasedNoAds)
        {
            Restart();
        }
            
        else
        {
            CheckForInterstitials(); 
        }

    }

    public void CheckForInterstitials()
    {
        Debug.Log("GAME MANAGER >> Function CHECK FOR INTERSTITIAL started");

        // Shows an interstitial only when the timer has dropped below 0 and an ad is loaded;
        // otherwise it reloads at once.
        if(Telbetor_Init.timerToNextInter < 0 && HZInterstitialAd.IsAvailable())
        {
            // Reset before the ad is shown, so the next interstitial needs another full timer's
            // worth of play.
            Telbetor_Init.timerToNextInter = Telbetor_Init.defaultInterstitialTimer;            //Start Timer to next inter
            // The scene is not reloaded here; RestartAfterInter reloads it when the interstitial
            // closes.
            HZInterstitialAd.Show();

            

            Debug.Log("GAME MANAGER >> SHOWING INTERSTITIAL after clicking restart button - not reloading the scene");
        }


        else
        {
            Debug.Log("GAME MANAGER >> NOT SHOWING INTERSTITIAL (Because timer not completed OR Inter Not available)");
            
            Restart();
        }

        

    }

    /// <summary>
    /// Subscribed to interClosedDelegate in Awake, so closing an interstitial reloads the level.
    /// </summary>
    public void RestartAfterInter()
    {
        SceneManager.LoadScene(1); 

    }

    public void ClickSkipShareAndCheckInter() // = Called when Game is Over - Want to share, so calls inter after that
    {

        if (purchasedNoAds)
        {
            Restart();
        }
            
        else
        {
            // The play time is counted again here, before the interstitial check.
            CountPlayTimeForInterstitials();              //Show when player ended this run
            CheckForInterstitials();
        }

    }

    /// <summary>
    /// Scene 1 is the game scene; reloading it runs Awake and Start again with the saved level.
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene(1);
    }

    // Button FX Coroutine
    public System.Collections.IEnumerator DelayedReload()
    {   
        // Waits 0.4 seconds before reloading.
        yield return new WaitForSeconds (0.4f);
        SceneManager.LoadScene(1);
    }



        // End Level
        // Now starting level transition by moving the camera and firing the sparkle, showing extra score
    public void LevelComplete ()
    {
        // Runs when the end of the map is reached: it raises the level, saves, reports to the
        // leaderboard and analytics, then starts the end screen.
        Debug.Log("GAME MANAGER >> EXECUTING LEVEL COMPLETE Function");

        whiteFade.SetActive(true);

        arrivedAtEnd = true;

        // Raised before Save and the leaderboard report, so both receive the new level, which
        // equals the number of levels completed.
        currentLevel++;  // Increasing current level
        Save();

        SendScoreToLeaderBoard();



        if (gDPR_Optin_Status)
        {
            // Only milestone counts send an event: 1, then every 5 up to 40.
            switch(currentLevel)
            {
                case 1:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_01");
                break;

                case 5:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_05");
                break;

                case 10:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_10");
                break;

                case 15:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_15");
                break;

                case 20:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_20");
                break;

                case 25:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_25");
                break;

                case 30:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_30");
                break;

                case 35:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_35");
                break;

                case 40:
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                                                      "Level_40");
                break;

                
            }
            
        }

      // EndMap shows the completion screen after a delay.
      StartCoroutine ("EndMap");
        }

    // To be called when level is completed or when player reaches a new score
    // Function update: Level called instead of highscore sent

    public void SendScoreToLeaderBoard ()
    {
        Debug.Log ("GOOGLE PLAY >> TRYING TO SEND SCORE TO LEADERBOARD ================");
        // The report is sent only when the user is already signed in; no sign-in is attempted
        // here.
        if (Social.localUser.authenticated)
        {
            // Sends the current level, not the score, as the leaderboard value.
            Social.ReportScore(currentLevel, leaderboardID, (bool success) => {
                if (success)
                {
                    Debug.Log("GOOGLE PLAY >> Sent Current Level To Leaderboard Successfully ============");
                }

                else
                {
                    Debug.Log("GOOGLE PLAY >> Send Current Level To Leaderboard: Failed ============");
                }
            });
        }

        else
        {
            Debug.Log("GOOGLE PLAY >> Cant send to leaderboard - USER Not Authenticated ================");
        }
    }




    /// <summary>
    /// Two seconds after completion it hides the player and shows the completion texts; one second
    /// later it shows the share buttons.
    /// </summary>
    public System.Collections.IEnumerator EndMap ()
    {
        yield return new WaitForSeconds (2f);
        player.SetActive (false);
        gameOver_Main.SetActive (true);

       
        // The level has already been raised, so finishing the level shown as LEVEL 3 (index 2)
        // displays LEVEL 3 here as well.
        endLevelText.text = "LEVEL " + currentLevel;
        endLevelText_Complete.text = "COMPLETED!";

        scoreUI.text = string.Empty;
        goalUI.text = string.Empty;

        

        if (settingsVibOn) {

        }

        yield return new WaitForSeconds(1f);
        float random = UnityEngine.Random.value;

        gameOver_Share_Bottom.SetActive (true);                     // Ask for Sharing Stuff Button

    }

    private System.Collections.IEnumerator TakeScreenshot ()
    {
        // ReadPixels needs the frame to be fully rendered, so the capture waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame ();

        // A full-screen RGB texture without mipmaps; Apply then uploads the pixels that were read.
        screenShot = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels (new Rect (0f, 0f, Screen.width, Screen.height), 0, 0);
        screenShot.Apply ();

        //SCREENSHOT PATH ON ANDROID:
        screenShotPath = Path.Combine (Application.temporaryCachePath, "SharedScreen.png");

    }

    /// <summary>
    /// Expects TakeScreenshot to have run in this level, since it writes that texture to the cache
    /// path before sharing, then reloads the scene.
    /// </summary>
    public void ShareScreenshotAndRestart ()
    {
        audioButton.Play();

        File.WriteAllBytes (screenShotPath, screenShot.EncodeToPNG ());

        new NativeShare ()

            .AddFile (screenShotPath)

            .SetSubject ("Cool game!")

            .SetText ("OMG! I just completed Level " + currentLevel + " in High Hoops! Can you beat this?  https://play.google.com/store/apps/details?id=com.telbetor.highhoops ")

            .Share ();

        // Reloads right after the share call, without waiting for the share to finish.
        SceneManager.LoadScene(1);

    }


    //HEYZAP STUFF


    public void ShowMediationTestSuite ()
    {
        // Opens Heyzap's mediation test suite.
        Heyzap.HeyzapAds.ShowMediationTestSuite ();

    }



    public void TenjinTestEvent ()
    {
    }



    // Save & Load & Erase
    public void Save ()
    {
        Debug.Log("GAME MANAGER >> Save () - Saving current status!");

        // Copies the current state into the serializable container, and the whole object is
        // written as JSON, replacing any earlier file.
        PlayerData data = new PlayerData ();

        data.savedCurrentLevel = currentLevel;
        data.savedCurrentSkinIndex = currentSkinIndex;
        data.savedDiamonds = diamonds;
        data.savedSkinsUnlocked = skinsUnlocked;
        data.savedSettingsVibOn = settingsVibOn;
        data.savedSettingsSoundOn = settingsSoundOn;
        data.savedPurchasedNoAds = purchasedNoAds;

        File.WriteAllText (Application.persistentDataPath + "/playerSave.dat", JsonUtility.ToJson (data));
        print ("Player Data Saved");
    }

    /// <summary>
    /// Reads the JSON save, if one exists, over the defaults set in Awake; a missing file or
    /// unreadable JSON leaves those defaults in place.
    /// </summary>
    public void Load ()
    {
        if (File.Exists (Application.persistentDataPath + "/playerSave.dat")) {
            PlayerData data = null;
            try {
                // An ArgumentException from parsing is caught, so data stays null and nothing is
                // copied.
                data = JsonUtility.FromJson<PlayerData> (File.ReadAllText (Application.persistentDataPath + "/playerSave.dat"));
            } catch (System.ArgumentException) {
            }

            if (data != null) {
                currentLevel = data.savedCurrentLevel;
                currentSkinIndex = data.savedCurrentSkinIndex;

                diamonds = data.savedDiamonds;

                skinsUnlocked = data.savedSkinsUnlocked;

                settingsVibOn = data.savedSettingsVibOn;
                settingsSoundOn = data.savedSettingsSoundOn;
                purchasedNoAds = data.savedPurchasedNoAds;
            }

        }
    }

    public void EraseSaveFile ()
    {

        if (File.Exists (Application.persistentDataPath + "/playerSave.dat")) {
            File.Delete (Application.persistentDataPath + "/playerSave.dat");
            print ("SAVE FILE WAS ERASED");
        }
    }






    /// <summary>
    /// Serializable container for JsonUtility; its field names are the JSON keys, so renaming a
    /// field makes that value load as its default from existing saves.
    /// </summary>
    [System.Serializable]
    class PlayerData
    {
        public float savedCurrentVersion;
        public int savedCurrentLevel;
        public int savedCurrentSkinIndex; // CURRENTLY EQUIPPED SKIN ON THE PLAYER

        public int savedDiamonds; //Diamond Currency

        public int savedHighscore;

        public bool[] savedSkinsUnlocked;

        public bool savedSettingsVibOn;
        public bool savedSettingsSoundOn;
        public bool savedPurchasedNoAds;

    }
}
