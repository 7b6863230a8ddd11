/*
 * Deactivates its own game object in Start, so the object is hidden from the first frame.
 */
using UnityEngine;

public class HideAtStart : MonoBehaviour 
{
	void Start () 
    {
        gameObject.SetActive(false);    
	}
}
