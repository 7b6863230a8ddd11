using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// Hitting the ring body resets the combo, bumps the ring away from the side hit and blocks the
/// perfect trigger from also scoring.
/// </summary>
public class Ring_NotPerfect : MonoBehaviour
{
  Animator animator;
  GameObject soundPlayer;

  // Use this for initialization
  void Start()
  {
    animator = GetComponentInChildren<Animator>(); // Gets the first animator he finds in his children
    soundPlayer = GameObject.FindWithTag("SoundPlayer"); // Gets the sound player object
  }

  void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.tag == "Player")
    {

      // Punish the player, break the combo!
      GameManager.combo = 0;
      soundPlayer.GetComponent<SoundPlayer>().PlayBumpSound();

      // The ring plays the touch animation for the side the player is on.
      if (other.transform.position.x > transform.position.x)
      {
        animator.speed = 1f;
        animator.Play("TouchedRight", -1, 0f);
      }
      else
      {
        animator.speed = 1f;
        animator.Play("TouchedLeft", -1, 0f);
      }

      gameObject.GetComponent<Ring_MoveRotate>().enabled = false;
      // Must be set so Ring_Perfect skips scoring if the player then reaches its trigger.
      gameObject.GetComponentInChildren<Ring_Perfect>().hasBeenTouched = true;

      if (GameManager.settingsVibOn)
      {
        MMVibrationManager.AndroidVibrate(30, 196); // Activates bump vibration
      }

    }
  }
}
