/*
 * Starts the Heyzap ad SDK in Awake and keeps the object across scenes. Start then registers one
 * display listener each for banner, interstitial and rewarded video ads. The listeners turn the
 * SDK's string ad states into static state: a banner-on flag, a rewarded-completion flag, and two
 * static events raised when an interstitial or a rewarded ad is hidden. Other code reads the flags
 * and subscribes to the events. Awake runs before Start, so the SDK is started before consent is
 * set and the listeners are attached.
 */
using UnityEngine;

public class Heyzap_Init_Listener : MonoBehaviour 
{
    // Delegates
    public delegate void OnInterClosedDelegate();
    public static event OnInterClosedDelegate interClosedDelegate;

    public delegate void OnRewardedClosedDelegate();
    public static event OnRewardedClosedDelegate rewardedClosedDelegate;

    // Variables
    bool isRewardedCompleted = false;
    /// <summary>
    /// This flag is set true when a rewarded video shows. Only an incomplete result sets it back to
    /// false, so a handler of the close event can read whether the viewer finished.
    /// </summary>
    public static bool rewardedWasCompleted = false;

    public static bool bannerIsOn = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

	    string publisherID = "YOUR_HEYZAP_PUBLISHER_ID";
	    Heyzap.HeyzapAds.Start( publisherID, Heyzap.HeyzapAds.FLAG_NO_OPTIONS );

	    Debug.Log(Time.time + " - INITIALIZED HEYZAP SDK");
    }

	void Start () 
	{
		Heyzap.HeyzapAds.SetGdprConsent(true);

		Heyzap.HZBannerAd.AdDisplayListener listenerBanner = delegate(string adState, string adTag) 
		{
			Debug.Log (Time.time + " - BANNER State received = " + adState + " --- Tag : " + adTag);

			// Only the "loaded" and "error" states change the banner flag; any other state is only
			// logged.
			if (adState.Equals("loaded")) 
				bannerIsOn = true;
			else if (adState.Equals("error"))
			{
				// Banner failed, so we destroy it
				Heyzap.HZBannerAd.Destroy();
				bannerIsOn = false;
			}
		};

        /* ***************************************************************************************************************** */
		Heyzap.HZInterstitialAd.AdDisplayListener listenerInter = delegate(string adState, string adTag) {
			Debug.Log (Time.time + " - INTERSTITIAL - State received = " + adState + " --- Tag : " + adTag);

			if (adState.Equals("show"))
			{
                // Do nothing
			}
                
			else if (adState.Equals("hide"))
			{
				// Call the event
				interClosedDelegate();
			}
		};

        /* ***************************************************************************************************************** */
        // Pre-load 1 video ad in the background so it's ready when you need it
        Heyzap.HZIncentivizedAd.Fetch();
        Heyzap.HZIncentivizedAd.AdDisplayListener listenerIncentivized = delegate(string adState, string adTag) {
            Debug.Log (Time.time + " - REWARDED VIDEO - State received =  " + adState + " --- Tag : " + adTag);  

            if (adState.Equals("show"))
            {
                rewardedWasCompleted = true;
            }
            else if (adState.Equals("hide"))
            {
                // Call the event
                rewardedClosedDelegate();
            }
            else if (adState.Equals ("incentivized_result_incomplete"))
            {
                rewardedWasCompleted = false;
            }
        };

		Heyzap.HZBannerAd.SetDisplayListener(listenerBanner);
		Heyzap.HZInterstitialAd.SetDisplayListener(listenerInter);
        Heyzap.HZIncentivizedAd.SetDisplayListener(listenerIncentivized);
	}
}
