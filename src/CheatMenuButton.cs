/*
 * Counts clicks on this button and shows the cheat menu from the 31st click on; the count resets
 * only in Start.
 */
using UnityEngine;

public class CheatMenuButton : MonoBehaviour
{
    int clickCount;
    public GameObject cheatMenuParent;

	void Start ()
    {
        clickCount = 0;
	}
	
    public void ClickOpenCheatMenu()
    {
        clickCount ++;
        if(clickCount > 30)
        {
            cheatMenuParent.SetActive(true);
        }
    }
}
