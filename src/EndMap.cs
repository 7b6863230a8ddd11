/*
 * Tells the game manager the level is complete when a Player-tagged collider enters.
 */
using UnityEngine;

public class EndMap : MonoBehaviour {

    public GameManager gameManager;

    void  OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            gameManager.LevelComplete();
        }
    }


}
