using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Starts the game on pointer press, not on release. The referenced object must carry a
/// GameManager.
/// </summary>
public class StartButton : MonoBehaviour, IPointerDownHandler
{
    public GameObject gameManager;

    // Called when the pointer is pressed on this object
    public void OnPointerDown(PointerEventData eventData)
    {
        gameManager.GetComponent<GameManager>().StartButton();
    }
}
