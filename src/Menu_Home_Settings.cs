using UnityEngine;
using UnityEngine.UI;

public class Menu_Home_Settings : MonoBehaviour 
{
    public GameObject gameManager;
    public GameObject home_Privacy_Btn;

    public Image spriteVibOn;
    public Image spriteSoundOn;

    AudioSource audioButton;
    GameObject audioButtonObject;

	// Use this for initialization
	void Start () 
    {
		// GET button audio
        audioButtonObject = GameObject.FindWithTag("AudioButton");
        audioButton = audioButtonObject.GetComponent<AudioSource> ();
	}
    
    /// <summary>
    /// Change the enabled/disabled variable on the relevant setting 
    /// and call subsequent refresh method
    /// </summary>
    public void ChangeVibrationSetting()
    {
        // Only flips the static flag; nothing here saves it.
        GameManager.settingsVibOn = !GameManager.settingsVibOn;
        RefreshSettingsIcons();
    }
    
    /// <summary>
    /// Change the enabled/disabled variable on the relevant setting 
    /// and call subsequent refresh method
    /// </summary>
    public void ChangeSoundSetting()
    {
        GameManager.settingsSoundOn = !GameManager.settingsSoundOn;
        RefreshSettingsIcons();
    }
    /// <summary>
    /// Method that triggers a sprite change for both settings buttons
    /// </summary>
    public void RefreshSettingsIcons()
    {
        // PLAY AUDIO
        audioButtonObject = GameObject.FindWithTag("AudioButton");
        audioButton = audioButtonObject.GetComponent<AudioSource> ();
        audioButton.Play();

        // UPDATE UI OF SETTINGS BUTTONS
        spriteVibOn.enabled = GameManager.settingsVibOn;
        spriteSoundOn.enabled = GameManager.settingsSoundOn;

        // Shuts down the GDPR button, if the player didn't push it
        home_Privacy_Btn.SetActive(false);
    }
    
    /// <summary>
    /// OnClick event is binded to this method
    /// </summary>
    public void ShowGDPRWindow()
    {
        // Depends on Start having run first.
        audioButton.Play();
    }

    public void CloseSettings()
    {
        audioButton.Play();
    }
}
