/*
 * Runs a horizontally scrolling skin shop. Start parents each skin mesh into its slot, tints it
 * with the player color, and covers each locked skin with a mystery box child. While the shop
 * canvas is open, each frame Update finds the slot nearest the center marker, scales that skin up
 * and the others down, and shows either the OK button or the price and unlock controls. Dragging
 * pauses the panel's easing, and EndDrag snaps the target to a whole slot. Buying spends from
 * GameManager's static diamond count, marks the skin unlocked and saves. Confirming stores the
 * highlighted index as the current skin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinSelector : MonoBehaviour
{
    public GameManager gameManager;

    /// <summary>
    /// Cached from Camera.main in Awake and toggled against skinSelectCam, so only one of the two
    /// renders at a time.
    /// </summary>
    private Camera mainCam;
    public Camera skinSelectCam;
    public GameObject mainCanvas;
    public GameObject skinSelectCanvas;
    public GameObject particleBoxExplode;
    public GameObject particleBoxExplode2;
    public RectTransform panel;
    public RectTransform center;
    public GameObject mysteryBox;

    /// <summary>
    /// Start parents skins[i] into skinSlots[i], so skinSlots must be at least as long as skins.
    /// Both share their indexing with gameManager.skinsUnlocked.
    /// </summary>
    public GameObject[] skins;
    public GameObject[] skinSlots;
    /// <summary>
    /// SmoothDamp velocity, carried between LerpPanel calls.
    /// </summary>
    private float currentVelocity;
    private float startPosX;
    /// <summary>
    /// Anchored X the panel eases toward. It is set only by InitListPosition and EndDrag, and each
    /// time it is a whole multiple of buttonSpacing.
    /// </summary>
    private float targetPanelXPos;

    public GameObject okBtn;
    public GameObject priceTag;
    public GameObject unlockBtn;
    public Text priceText;
    public Image priceDiamondIcon;
    /// <summary>
    /// Static and set to 25 in Awake. BuySkin, UpdateSkinStatus and Start's red-dot check read it.
    /// </summary>
    public static int ballPrice;

    public Text diamondsOwnedUI;
    public Image diamondsOwnedIcon;
    public Text diamondsOwnedHomeScreenUI;

    /// <summary>
    /// Starts at -1 so that the first nearest slot Update finds always counts as a change and
    /// refreshes scales and buttons.
    /// </summary>
    private int highlightedSkinIndex = -1;
    private float[] distance;
    /// <summary>
    /// Gap between slots in panel units, which turns a slot index into a panel X; for example,
    /// index 3 gives -600.
    /// </summary>
    private float buttonSpacing = 200f;

    /// <summary>
    /// While true, Update skips LerpPanel so easing does not fight the user's drag.
    /// </summary>
    private bool dragging;
    private int nearestButtonIndex;
    
    /// <summary>
    /// Uniform scale for the highlighted skin; scaledSize is Vector3.one times this value.
    /// </summary>
    public float scaleFactor;
    private Vector3 scaledSize;
    private GameObject skinToScaleDown;

    private GameObject selectedSkin;

    private Color diamondsColor;

    // Audio
    private GameObject audioButtonObject;
    private AudioSource audioButton;

    /// <summary>
    /// Shown in Start when diamonds cover ballPrice and hidden once the shop opens.
    /// </summary>
    public GameObject redDot;

    void OnEnable()
    {
    }

    /// <summary>
    /// Begins on the main view and sets the price before Start reads it, because Unity runs Awake
    /// before Start.
    /// </summary>
    void Awake()
    {
        mainCam = Camera.main;
        mainCam.enabled = true;

        mainCanvas.SetActive(true);
        
        skinSelectCam.enabled = false;
        skinSelectCanvas.SetActive(false);

        // Price of a ball
        ballPrice = 25;
    }

    void Start()
    {
        diamondsOwnedUI.text = string.Empty + GameManager.diamonds;

        // Color times a float scales all four channels, so the diamond UI gets darker RGB and 60%
        // of the alpha as well.
        diamondsColor = MapBuilder.currentDiamondColor * 0.6f;
        diamondsOwnedUI.color = diamondsColor;
        diamondsOwnedIcon.color = diamondsColor;
        priceText.color = diamondsColor;
        priceDiamondIcon.color = diamondsColor;

        scaledSize = Vector3.one * scaleFactor;

        distance = new float[skins.Length];

        Color playerColor = MapBuilder.currentPlayerColor;

        // Resets each skin's local transform inside its slot so it sits at the slot origin at unit
        // scale, the size ScaleDown returns to.
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].transform.SetParent(skinSlots[i].transform);
            skins[i].transform.localPosition = Vector3.zero;
            skins[i].transform.localRotation = Quaternion.identity;
            skins[i].transform.localScale = Vector3.one;

            skins[i].GetComponent<MeshRenderer>().material.color = playerColor;
        }

        // For each locked skin, child 0 of its slot is hidden and gets a mystery box instance.
        // Child 0 is the skin parented above when the slot holds nothing else.
        for (int i = 0; i < skins.Length; i++)
        {
            if (!this.gameManager.skinsUnlocked[i])
            {
                Transform skinToUpdate = this.skinSlots[i].transform.GetChild(0);

                GameObject mysteryBoxInstance = Instantiate(this.mysteryBox, skinToUpdate);
                mysteryBoxInstance.transform.SetParent(skinToUpdate);

                // Turn off current skin visual
                skinToUpdate.GetComponent<MeshRenderer>().enabled = false;

                // Reset after parenting so the box sits centered on the skin at the skin's own
                // scale.
                mysteryBoxInstance.transform.localPosition = Vector3.zero;
                mysteryBoxInstance.transform.localRotation = Quaternion.identity;
                mysteryBoxInstance.transform.localScale = Vector3.one;
            }
        }

        // Audio
        this.audioButtonObject = GameObject.FindWithTag("AudioButton");
        // Expects an object tagged AudioButton; its AudioSource plays the click in each click
        // handler here.
        this.audioButton = this.audioButtonObject.GetComponent<AudioSource>();

        // Places the panel on the current skin before the first frame, so easing starts at rest.
        InitListPosition();
        if (GameManager.diamonds >= ballPrice) {
            redDot.SetActive(true);
        }
    }

    void Update()
    {
        // Distances are horizontal, in world space, measured from the center marker.
        if(skinSelectCanvas.activeSelf) {
            for (int i = 0; i < skins.Length; i++)
            {
                distance[i] = Mathf.Abs(center.transform.position.x - skinSlots[i].transform.position.x);
            }

            // Exact float equality matches because minDistance is taken from the array itself. On
            // a tie, the loop keeps going, so the highest matching index ends up highlighted.
            float minDistance = Mathf.Min(distance);

            for (int i = 0; i < skins.Length; i++)
            {
                if(distance[i] == minDistance){
                    nearestButtonIndex = i;

                    // Acts only on a change, so coroutines and button updates start once per new
                    // highlight instead of every frame.
                    if(nearestButtonIndex != highlightedSkinIndex) {
                        Debug.Log(Time.time + " - NEAREST BUTTON IS CHANGED, new one is = " + i);
                        
                        highlightedSkinIndex = nearestButtonIndex;
                        ScaleMeshes(nearestButtonIndex);
                        
                        UpdateSkinStatus(nearestButtonIndex);
                    }
                }
            }
        }

        // Easing runs whether or not the shop is open and pauses only mid-drag.
        if(!dragging){
            LerpPanel();
        }
    }

    /// <summary>
    /// Switches to the shop camera and canvas, refreshes the diamond label, and snaps the list back
    /// to the current skin.
    /// </summary>
    public void ClickOpenSkinSelector()
    {
        audioButton.Play();
        redDot.SetActive(false);
        
        skinSelectCam.enabled = true;
        skinSelectCanvas.SetActive(true);

        mainCam.enabled = false;
        mainCanvas.SetActive(false);
        diamondsOwnedUI.text = string.Empty + GameManager.diamonds;

        InitListPosition();
    }

    /// <summary>
    /// Sets the panel and its target to the same X, so LerpPanel has nothing to ease; for example,
    /// currentSkinIndex 2 gives -400.
    /// </summary>
    private void InitListPosition(){
        float initPanelXPos = this.gameManager.currentSkinIndex * -this.buttonSpacing;
        panel.anchoredPosition = new Vector2(initPanelXPos, panel.anchoredPosition.y);
        this.targetPanelXPos = initPanelXPos;
    }

    /// <summary>
    /// The string form of StartCoroutine passes the skin as the coroutine's single argument. The
    /// nearest skin grows and every other skin shrinks.
    /// </summary>
    public void ScaleMeshes(int nearestBtn)
    {
        for (int i = 0; i < this.skins.Length; i++) {
            if(i == nearestBtn){
                StartCoroutine("ScaleUp", this.skins[i]);
            } else {
                StartCoroutine("ScaleDown", this.skins[i]);
            }
        }
    }

    /// <summary>
    /// Eases only X toward targetPanelXPos, with a smoothing time of about 0.1 s and no speed cap;
    /// Y is kept as it is.
    /// </summary>
    private void LerpPanel() {
        float curPos = panel.anchoredPosition.x;
        float nextPos = Mathf.SmoothDamp(curPos, targetPanelXPos, ref this.currentVelocity, 0.1f, Mathf.Infinity, Time.deltaTime);
        Vector2 newPos = new Vector2(nextPos, panel.anchoredPosition.y);
        panel.anchoredPosition = newPos;
    }

    /// <summary>
    /// Unlocked skins show only OK and clear the price. Locked skins show the price and the unlock
    /// button, which is tinted red when diamonds fall short of ballPrice.
    /// </summary>
    public void UpdateSkinStatus(int nearestButtonIndex)
    {
        if (this.gameManager.skinsUnlocked[nearestButtonIndex])
        {
            this.okBtn.SetActive(true);
            this.priceTag.SetActive(false);
            this.unlockBtn.SetActive(false);
            this.priceText.text = string.Empty;
        }
        else
        {
            this.okBtn.SetActive(false);
            this.priceTag.SetActive(true);
            this.unlockBtn.SetActive(true);
            
            if (GameManager.diamonds < ballPrice) {
                this.unlockBtn.GetComponent<Image>().color = Color.red;
            } else {
                this.unlockBtn.GetComponent<Image>().color = Color.white;
            }
            this.priceText.text = string.Empty + ballPrice;
        }
    }

    /// <summary>
    /// Expects Update to have set highlightedSkinIndex while the shop was open, since it starts at
    /// -1. Saves the new index before GameManager applies the visual.
    /// </summary>
    public void ClickOkSelectSkin()
    {
        audioButton.Play();
        this.gameManager.currentSkinIndex = highlightedSkinIndex;
        this.gameManager.Save();

        this.selectedSkin = this.skins[this.highlightedSkinIndex];
        this.gameManager.UpdateSkinVisual(this.selectedSkin);

        skinSelectCam.enabled = false;
        skinSelectCanvas.SetActive(false);
        mainCam.enabled = true;
        mainCanvas.SetActive(true);
    }

    public void BuySkin()
    {
        // For example, 30 diamonds become 5. The skin is marked unlocked and saved before the
        // visuals change.
        if (GameManager.diamonds >= ballPrice)
        {
            audioButton.Play();

            GameManager.diamonds -= ballPrice;
            diamondsOwnedUI.text = string.Empty + GameManager.diamonds;
            diamondsOwnedHomeScreenUI.text = string.Empty + GameManager.diamonds;

            this.gameManager.skinsUnlocked[this.highlightedSkinIndex] = true;
            this.gameManager.Save();

            // Undoes the renderer hide that Start applies to locked skins.
            this.skins[this.highlightedSkinIndex].GetComponent<MeshRenderer>().enabled = true;

            Transform skin = this.skins[this.highlightedSkinIndex].transform;

            GameObject particle01 = Instantiate(this.particleBoxExplode, skin.position, skin.rotation);
            particle01.transform.SetParent(skin);
            particle01.transform.localScale = Vector3.one;
            particle01.SetActive(true);

            GameObject particle02 = Instantiate(this.particleBoxExplode2, skin.position, skin.rotation);
            particle02.transform.SetParent(skin);
            particle02.transform.localScale = Vector3.one;
            particle02.SetActive(true);

            // Child 0 of the skin is taken to be the mystery box Start created under it.
            Transform skinToUpdate = this.skins[this.highlightedSkinIndex].transform.GetChild(0);
            
            // Destroy the mystery box
            Destroy(skinToUpdate.gameObject);

            // Swaps the price and unlock controls for OK at once.
            UpdateSkinStatus(this.highlightedSkinIndex);

            // VIBRATE IMPACT
            if (GameManager.settingsVibOn) {
                // The pattern follows Android's vibrate convention: a 0 ms delay, then alternating
                // 30 ms on and off segments. A repeat index of -1 plays it once.
                MoreMountains.NiceVibrations.MMVibrationManager.AndroidVibrate(new long[] {0,30,30,30,30,30}, -1);
            }
        }
        else
        {
            // With too few diamonds, it still plays the click, then pulses the diamond label from
            // double size back to normal.
            this.audioButton.Play();
            StartCoroutine("BounceUI", this.diamondsOwnedUI.gameObject.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Leaves without changing the current skin; the list resets to that skin when the shop next
    /// opens.
    /// </summary>
    public void ClickBackButton()
    {
        audioButton.Play();
        skinSelectCam.enabled = false;
        skinSelectCanvas.SetActive(false);
        mainCam.enabled = true;
        mainCanvas.SetActive(true);
    }

    /// <summary>
    /// Lerps from the starting scale to scaledSize over 0.1 s, one step per frame end. Percent is
    /// clamped to 1 on the last step so the scale lands exactly; at 60 fps this takes about seven
    /// steps.
    /// </summary>
    IEnumerator ScaleUp(GameObject skinToScaleUp) {
        float completeTime = 0.1f;
        float currentTime = 0f;
        bool done = false;

        Vector3 initSize = skinToScaleUp.transform.localScale;
        while(!done) {
            float percent = Mathf.Abs(currentTime/completeTime);

            if (percent >= 1) {
                percent = 1;
                done = true;
            }
            
            skinToScaleUp.transform.localScale = Vector3.Lerp(initSize, this.scaledSize, percent);
            
            currentTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Same timing as ScaleUp, but the target is unit scale.
    /// </summary>
    IEnumerator ScaleDown(GameObject skinToScaleDown) {
        float completeTime = 0.1f;
        float currentTime = 0f;
        bool done = false;

        Vector3 initSize = skinToScaleDown.transform.localScale;
        while(!done) {
            float percent = Mathf.Abs(currentTime/completeTime);

            if (percent >= 1) {
                percent = 1;
                done = true;
            }
            
            skinToScaleDown.transform.localScale = Vector3.Lerp(initSize, Vector3.one, percent);
            
            currentTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Shrinks from a fixed 2x, not the current scale, to 1x over 0.5 s.
    /// </summary>
    IEnumerator BounceUI(RectTransform uiToBounce) {
        float completeTime = 0.5f;
        float currentTime = 0f;
        bool done = false;

        Vector3 initSize = new Vector3(2f, 2f, 2f);
        Debug.Log("BOUNCE UI START");
        while(!done) {
            Debug.Log("BOUNCE UI LOOP");
            float percent = Mathf.Abs(currentTime/completeTime);

            if (percent >= 1) {
                percent = 1;
                done = true;
            }
            
            uiToBounce.transform.localScale = Vector3.Lerp(initSize, Vector3.one, percent);
            
            currentTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Pauses panel easing in Update.
    /// </summary>
    public void StartDrag() {
        dragging = true;
    }

    /// <summary>
    /// Divides panel X by the spacing, rounds, and clamps to [-(skins-1), 0]. With 5 skins, -330
    /// becomes -1.65, rounds to -2 and targets -400; 90 rounds to 0; -1200 clamps to -4 and targets
    /// -800.
    /// </summary>
    public void EndDrag() {
        dragging = false;
        startPosX = panel.anchoredPosition.x;

        float divided = startPosX / buttonSpacing;
        int nearestButton = Mathf.RoundToInt(divided);
        int constrainedNearestButton = Mathf.Clamp(nearestButton, -this.skins.Length + 1, 0);

        targetPanelXPos = constrainedNearestButton * buttonSpacing;
    }
}
