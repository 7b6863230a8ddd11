/*
 * Each click flips the target object between active and inactive.
 */
using UnityEngine;

public class CheatMenuButton2 : MonoBehaviour
{
    public GameObject buttonToActivate;

	public void clickToggleCheatBtn()
    {
        buttonToActivate.SetActive(!buttonToActivate.activeSelf);
    }
}
