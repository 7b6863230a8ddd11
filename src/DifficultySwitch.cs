/*
 * When the player passes through, speeds up the game by shrinking the player's jump duration and
 * finger smoothing by a factor chosen from the difficulty tier.
 */
using UnityEngine;

public class DifficultySwitch : MonoBehaviour
{
    public static float speedUpFactor;

    public void Start()
    {
        // Each instance's Start resets this shared factor to 1.
        speedUpFactor = 1f;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log(Time.time + " DIFFICULTY SWITCH >> Detected PLAYER !!! Changing JumpBaseDuration and refresh ball color ==============================");
            if (GameManager.difficulty < 4)
            {
                speedUpFactor = 0.96f;
            }
            else if (GameManager.difficulty < 20)
            {
                speedUpFactor = Random.Range(0.92f, 0.95f);
            }
            else if (GameManager.difficulty < 50)
            {
                speedUpFactor = Random.Range(0.93f, 0.95f);
            }
            else
            {
                speedUpFactor = Random.Range(0.94f, 0.96f);
            }

            // From 1.0 at a factor of 0.96, the duration becomes 0.96. Repeated hits cannot push
            // it below 0.35 or above 1.
            Player.jumpBaseDuration = Mathf.Clamp(Player.jumpBaseDuration * speedUpFactor, 0.35f, 1);

            Player.fingerSmoothValue = Mathf.Clamp(Player.fingerSmoothValue * speedUpFactor, 0.015f, 0.05f);
        }
    }
}
