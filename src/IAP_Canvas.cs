using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Handlers are meant to be wired to the store button's purchase events; each hides or shows the
/// button by moving it.
/// </summary>
public class IAP_Canvas : MonoBehaviour {
    public Button noAdsBtn;

    public GameObject home_Message;
    public Text homeMessageText;

    public GameObject IconLoadingSpinning;

    Vector2 outOfScreenPos;

    AudioSource audioButton;
    GameObject audioButtonObject;

    public void Awake () {
        // Out of screen position for displacement of object
        outOfScreenPos = new Vector2	(0, 500);	

        IconLoadingSpinning.SetActive (false);

        Debug.Log ("IAP CANVAS >> Awake");
        
        // GET button audio
        audioButtonObject = GameObject.FindWithTag ("AudioButton");
        audioButton = audioButtonObject.GetComponent<AudioSource> ();
    }
    
    /** 
     * @brief OnClick event for IAP button
     */
    public void ClickIAPButton()
    {
        audioButton.Play();
        
        // Display message
        home_Message.SetActive(true);
        homeMessageText.text = "CONTACTING STORE...";
        
        // Hide the button
        noAdsBtn.GetComponent<RectTransform>().anchoredPosition = outOfScreenPos;
    }
    
    /// <summary>
    /// The no-ads flag goes through GameManager's save and the purchase marker through
    /// Telbetor_Init's own file; both tagged objects must exist.
    /// </summary>
    public void PurchaseNoAdsCompleted(Product product)
    {
        // Enable NO ADS and save the state
        GameManager.purchasedNoAds = true;

        GameObject gameManager = GameObject.FindWithTag("GameManager");
        gameManager.GetComponent<GameManager>().Save();

        // Save player is IAP
        Telbetor_Init.playerIAP = true;
        GameObject telbetor_Init = GameObject.FindWithTag("Telbetor_Init");
        telbetor_Init.GetComponent<Telbetor_Init>().PlayerIAPSave();

        // Hide the button
        noAdsBtn.GetComponent<RectTransform>().anchoredPosition = outOfScreenPos;
        
        // Hide purchasing message
        home_Message.SetActive(false);
        homeMessageText.text = string.Empty;
        
        Debug.Log("GAME MANAGER >> Purchase NO ADS Successfully Completed - PurchasedNoAds = " + GameManager.purchasedNoAds + " ================================");

        // Destroy the possible banner on screen
        Heyzap.HZBannerAd.Destroy();
    }
    
    public void PurchaseNoAdsFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("GAME MANAGER >> Purchase NO ADS: attempt failed");
        
        // Display message
        home_Message.SetActive(true);
        homeMessageText.text = "YOUR PURCHASE COULD NOT BE COMPLETED.\n Reason: " + reason;
        
        // Show the button as it may be possible to re-attempt the purchase
        noAdsBtn.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    

    /* ***************************************************************************************************************** */
    //                                                      CHEATS 
    /// <summary>
    /// Debug method that enables NO ADS without a purchase
    /// </summary>
    public void CheatNoAdsCompleted()
    {
        Debug.Log(Time.time + "GAME MANAGER >> Purchase NO ADS Success = CHEATED ==================");
        
        // Enable NO ADS and save the state
        GameManager.purchasedNoAds = true;
        
        GameObject gameManager = GameObject.FindWithTag("GameManager");
        gameManager.GetComponent<GameManager>().Save();
        
        Debug.Log("GAME MANAGER >> Purchase NO ADS Successfully Completed - PurchasedNoAds = " + GameManager.purchasedNoAds + " ================================");

        // Destroy the possible banner on screen
        Heyzap.HZBannerAd.Destroy();
    }
}
